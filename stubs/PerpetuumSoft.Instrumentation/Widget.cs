// Stand-in for the PerpetuumSoft Instrumentation gauge renderer's Windows Forms controls, a
// commercial library that no registry serves. Widget builds its Instrument from the XML stream,
// draws each visible element with bounds (outline, name, a slider's value, a label's text) at
// ZoomScale, and turns a knob on a left press, after the MouseDown subscribers have run.
using System.Drawing;
using System.Windows.Forms;
using PerpetuumSoft.Instrumentation.Model;
using Label = PerpetuumSoft.Instrumentation.Model.Label;

namespace PerpetuumSoft.Instrumentation.Windows.Forms
{
    public class Widget : UserControl
    {
        private Instrument instrument = new Instrument();
        private string instrumentationStream;
        private double zoomScale = 1;

        public bool HideFocusRectangle { get; set; }

        public Instrument Instrument
        {
            get { return instrument; }
        }

        public string InstrumentationStream
        {
            get { return instrumentationStream; }
            set
            {
                instrumentationStream = value;
                instrument = Instrument.Load(value);
                instrument.Redraw = Invalidate;
                Invalidate();
            }
        }

        public double ZoomScale
        {
            get { return zoomScale; }
            set { zoomScale = value; Invalidate(); }
        }

        /// <summary>
        /// The deepest visible element with bounds under the point, else the Instrument itself.
        /// </summary>
        public Element GetElementAt(int x, int y)
        {
            return ElementAt(instrument, new PointF((float)(x / zoomScale), (float)(y / zoomScale))) ?? instrument;
        }

        private static Element ElementAt(Element parent, PointF point)
        {
            Element found = null;
            foreach (Element child in parent.Children)
            {
                if (!child.Visible)
                {
                    continue;
                }
                Element deeper = ElementAt(child, point);
                if (deeper != null)
                {
                    found = deeper;
                }
                else if (child.Bounds.HasValue && child.Bounds.Value.Contains(point))
                {
                    found = child;
                }
            }
            return found;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.ScaleTransform((float)zoomScale, (float)zoomScale);
            Draw(e.Graphics, instrument);
        }

        private void Draw(Graphics graphics, Element parent)
        {
            foreach (Element child in parent.Children)
            {
                if (!child.Visible)
                {
                    continue;
                }
                if (child.Bounds.HasValue)
                {
                    RectangleF bounds = child.Bounds.Value;
                    string text = child.Name;
                    if (child is Slider)
                    {
                        text += " " + ((Slider)child).Value;
                    }
                    else if (child is Label)
                    {
                        text += " " + ((Label)child).Text;
                    }
                    graphics.DrawRectangle(Pens.White, bounds.X, bounds.Y, bounds.Width, bounds.Height);
                    graphics.DrawString(text, Font, Brushes.White, bounds.Location);
                }
                Draw(graphics, child);
            }
        }

        /// <summary>
        /// A left press steps the slider in a Scale that holds the pressed element, or that the
        /// pressed element holds: +1 on its right half, -1 on its left half, wrapping between the
        /// Scale's Minimum and Maximum.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Element pressed = GetElementAt(e.X, e.Y);
            if (e.Button != MouseButtons.Left || !pressed.Bounds.HasValue)
            {
                return;
            }
            Slider knob = null;
            for (Element element = pressed; element != null && knob == null; element = element.Parent)
            {
                knob = KnobOf(element);
            }
            knob = knob ?? KnobWithin(pressed);
            if (knob == null)
            {
                return;
            }
            Scale scale = (Scale)knob.Parent;
            RectangleF bounds = pressed.Bounds.Value;
            double value = knob.Value + (e.X / zoomScale >= bounds.X + bounds.Width / 2 ? 1 : -1);
            if (value > scale.Maximum)
            {
                value = scale.Minimum;
            }
            else if (value < scale.Minimum)
            {
                value = scale.Maximum;
            }
            knob.Value = value;
        }

        private static Slider KnobOf(Element element)
        {
            return element is Slider && element.Parent is Scale ? (Slider)element : null;
        }

        private static Slider KnobWithin(Element parent)
        {
            foreach (Element child in parent.Children)
            {
                Slider knob = KnobOf(child) ?? KnobWithin(child);
                if (knob != null)
                {
                    return knob;
                }
            }
            return null;
        }
    }

    public class IndicatorWidget : Widget
    {
        public double Minimum { get; set; }

        public double Maximum { get; set; }
    }
}
