using System.Windows.Forms;

namespace ChartManager.Controls
{
    class ProfessionalPropertyGrid : PropertyGrid
    {
        internal ProfessionalPropertyGrid()
        {
            // I believe the OnStartup() method gets called twice so accessing
            // the ToolStrip control in the base class is ambiguous as there
            // may be two.

            ToolStrip toolStrip;

            // Hides every ToolStrip among the grid's child controls, which removes the grid's
            // sorting and property-page toolbar.
            foreach (Control control in Controls)
            {
                toolStrip = control as ToolStrip;

                if (toolStrip != null)
                {
                    toolStrip.Visible = false;
                }
            }

            this.ToolStripRenderer = new ToolStripProfessionalRenderer(new ProfessionalColorTable());
        }
    }
}
