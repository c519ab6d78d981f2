/*
 * Shows one of two HTML texts from the resources in a browser control, chosen by an integer code.
 * The OK button reports the checkbox through DialogResult, then disposes the form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Tatami.Properties;

namespace Tatami
{
    public class messageForm : Form
    {
        private IContainer components = null;

        private Button OKBtn;
        private CheckBox doNotShowCB;
        private WebBrowser webBrowser1;

        public messageForm(int messageId)
        {
            InitializeComponent();

            // Any other code leaves the browser empty and the checkbox in its designer state:
            // visible and unchecked.
            switch (messageId)
            {
                case 0:
                    webBrowser1.DocumentText = Resources.intro;
                    doNotShowCB.Visible = true;
                    doNotShowCB.Checked = true;
                    break;
                case 1:
                    webBrowser1.DocumentText = Resources.help;
                    // For help the box is checked but hidden, so OK always yields No.
                    doNotShowCB.Checked = true;
                    doNotShowCB.Visible = false;
                    break;
            }
        }

        private void OKBtn_Click(object sender, EventArgs e)
        {
            // Checked gives No and unchecked gives Yes.
            this.DialogResult = doNotShowCB.Checked ? DialogResult.No : DialogResult.Yes;
            this.Dispose();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(messageForm));
            this.OKBtn = new System.Windows.Forms.Button();
            this.doNotShowCB = new System.Windows.Forms.CheckBox();
            this.webBrowser1 = new System.Windows.Forms.WebBrowser();
            this.SuspendLayout();
            // 
            // OKBtn
            // 
            this.OKBtn.Location = new System.Drawing.Point(465, 379);
            this.OKBtn.Name = "OKBtn";
            this.OKBtn.Size = new System.Drawing.Size(76, 35);
            this.OKBtn.TabIndex = 0;
            this.OKBtn.Text = "OK";
            this.OKBtn.UseVisualStyleBackColor = true;
            this.OKBtn.Click += new System.EventHandler(this.OKBtn_Click);
            //
            // doNotShowCB
            //
            this.doNotShowCB.AutoSize = true;
            this.doNotShowCB.Location = new System.Drawing.Point(339, 389);
            this.doNotShowCB.Name = "doNotShowCB";
            this.doNotShowCB.Size = new System.Drawing.Size(106, 17);
            this.doNotShowCB.TabIndex = 1;
            this.doNotShowCB.Text = "Non mostrare più";
            this.doNotShowCB.UseVisualStyleBackColor = true;
            //
            // webBrowser1
            //
            this.webBrowser1.Location = new System.Drawing.Point(12, 3);
            this.webBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.Size = new System.Drawing.Size(538, 370);
            this.webBrowser1.TabIndex = 2;
            //
            // messageForm
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(570, 421);
            this.Controls.Add(this.webBrowser1);
            this.Controls.Add(this.doNotShowCB);
            this.Controls.Add(this.OKBtn);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "messageForm";
            this.Text = "Tatami";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
