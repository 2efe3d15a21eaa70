// Stand-in for the PerpetuumSoft Instrumentation gauge renderer, a commercial library that no
// registry serves. It holds only the members the instruments call: the elements of a scene, built
// from the XML stream by Widget, each redrawing its widget when it changes.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Xml;

namespace PerpetuumSoft.Framework.Model
{
    public delegate void PropertyEventHandler(object sender, EventArgs e);
}

namespace PerpetuumSoft.Instrumentation.Model
{
    using PerpetuumSoft.Framework.Model;

    public class Element
    {
        private bool visible = true;
        internal Element Parent;
        internal readonly List<Element> Children = new List<Element>();
        internal RectangleF? Bounds;

        public string Name { get; set; }

        public bool Visible
        {
            get { return visible; }
            set { visible = value; Changed(); }
        }

        protected void Changed()
        {
            Element root = this;
            while (root.Parent != null)
            {
                root = root.Parent;
            }
            (root as Instrument)?.Recalculate();
        }
    }

    public class Slider : Element
    {
        private double value;

        public event PropertyEventHandler ValueChanged;

        public double Value
        {
            get { return value; }
            set
            {
                if (this.value != value)
                {
                    this.value = value;
                    ValueChanged?.Invoke(this, EventArgs.Empty);
                    Changed();
                }
            }
        }
    }

    public class Joint : Element
    {
        private double radius;

        public double Radius
        {
            get { return radius; }
            set { radius = value; Changed(); }
        }
    }

    public class Scale : Element
    {
        public double Minimum { get; set; }

        public double Maximum { get; set; }
    }

    public class Group : Element
    {
    }

    public class Needle : Element
    {
    }

    public class Label : Element
    {
        private string text = "";

        public string Text
        {
            get { return text; }
            set { text = value; Changed(); }
        }
    }

    public class Instrument : Element
    {
        internal Action Redraw;

        public Element GetObject(string name)
        {
            return Find(this, name);
        }

        public void Recalculate()
        {
            Redraw?.Invoke();
        }

        private static Element Find(Element parent, string name)
        {
            foreach (Element child in parent.Children)
            {
                Element found = child.Name == name ? child : Find(child, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// Builds the scene from the stream: each XML element's tag is its type.
        /// </summary>
        internal static Instrument Load(string stream)
        {
            XmlDocument document = new XmlDocument();
            document.LoadXml(stream);
            Instrument instrument = new Instrument();
            Add(instrument, document.DocumentElement);
            return instrument;
        }

        private static void Add(Element parent, XmlElement node)
        {
            foreach (XmlNode childNode in node.ChildNodes)
            {
                XmlElement xml = childNode as XmlElement;
                if (xml == null)
                {
                    continue;
                }
                Element element = Create(xml.Name);
                element.Name = xml.GetAttribute("Name");
                if (xml.HasAttribute("Bounds"))
                {
                    double[] b = Array.ConvertAll(xml.GetAttribute("Bounds").Split(','), Number);
                    element.Bounds = new RectangleF((float)b[0], (float)b[1], (float)b[2], (float)b[3]);
                }
                if (xml.HasAttribute("Visible"))
                {
                    element.Visible = bool.Parse(xml.GetAttribute("Visible"));
                }
                if (element is Slider && xml.HasAttribute("Value"))
                {
                    ((Slider)element).Value = Number(xml.GetAttribute("Value"));
                }
                if (element is Joint && xml.HasAttribute("Radius"))
                {
                    ((Joint)element).Radius = Number(xml.GetAttribute("Radius"));
                }
                if (element is Scale)
                {
                    ((Scale)element).Minimum = Number(xml.GetAttribute("Minimum"));
                    ((Scale)element).Maximum = Number(xml.GetAttribute("Maximum"));
                }
                if (element is Label)
                {
                    ((Label)element).Text = xml.GetAttribute("Text");
                }
                element.Parent = parent;
                parent.Children.Add(element);
                Add(element, xml);
            }
        }

        private static Element Create(string type)
        {
            switch (type)
            {
                case "Group": return new Group();
                case "Joint": return new Joint();
                case "Scale": return new Scale();
                case "Slider": return new Slider();
                case "Needle": return new Needle();
                case "Label": return new Label();
                default: return new Element();
            }
        }

        private static double Number(string text)
        {
            return text == "" ? 0 : double.Parse(text, CultureInfo.InvariantCulture);
        }
    }
}
