/*
 * Builds a base form with one button, plus a subclass. The subclass's own private
 * InitializeComponent runs after the base one and widens the client area from 334 to 400.
 */
using System.Drawing;
using System.Windows.Forms;

namespace MATS.Classes
{
    /// <summary>
    /// Base form that exposes button1 to subclasses; its constructor lays out the button.
    /// </summary>
    public class testClass : Form
    {
        protected Button button1;

        public testClass()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.button1 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(23, 68);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(96, 23);
            this.button1.TabIndex = 0;
            this.button1.Text = "TEST CLASS";
            this.button1.UseVisualStyleBackColor = true;
            // 
            // testClass
            // 
            this.ClientSize = new System.Drawing.Size(334, 261);
            this.Controls.Add(this.button1);
            this.Name = "testClass";
            this.ResumeLayout(false);

        }
    }
    class TestFormClass : testClass
    {

        public TestFormClass()
        {
            InitializeComponent();
            Controls.Add(button1);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // TestFormClass
            // 
            this.ClientSize = new System.Drawing.Size(400, 261);
            this.Name = "TestFormClass";
            this.ResumeLayout(false);

        }

    }
}
