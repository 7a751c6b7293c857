/*
 * Modal OK dialog that shows a message with an optional system icon and Help button. Callers set
 * the static messageToShow, showHelp, _topic and _helpLink before ShowDialog. The Load handler
 * sizes the form from the message length and places the controls, and the button handlers store
 * the result in the static SoltazoDR for the caller to read after the form closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace VelmeDor
{
    public class SoltazoMsgBox : System.Windows.Forms.Form
    {
        /// <summary>
        /// Keeps its last value between dialogs; only the OK button sets it, so closing through
        /// Help returns the previous result.
        /// </summary>
        public static DialogResult SoltazoDR = DialogResult.None ;
        private System.Windows.Forms.Button btnReturn;
        private System.Windows.Forms.TextBox txtMsg;
        public static string messageToShow;
        public static bool showHelp ;
        private System.Windows.Forms.Button btnHelp;
        public static int _topic ;
        public static string _helpLink;
        
        private System.Windows.Forms.PictureBox picAlert;
		public static void Main()
		{
		}
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
		
	    public SoltazoMsgBox()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
                // The icon bitmap is created in Load by ToBitmap and belongs to this form, so it
                // is disposed here.
                if (picAlert.Image != null)
                    picAlert.Image.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnReturn = new System.Windows.Forms.Button();
            this.txtMsg = new System.Windows.Forms.TextBox();
            this.btnHelp = new System.Windows.Forms.Button();
            this.picAlert = new System.Windows.Forms.PictureBox();
            this.SuspendLayout();
            // 
            // btnReturn
            // 
            this.btnReturn.BackColor = System.Drawing.Color.Transparent;
            this.btnReturn.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnReturn.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.btnReturn.Location = new System.Drawing.Point(88, 72);
            this.btnReturn.Name = "btnReturn";
            this.btnReturn.TabIndex = 0;
            this.btnReturn.Text = "&OK";
            this.btnReturn.Click += new System.EventHandler(this.btnReturn_Click);
            // 
            // txtMsg
            // 
            this.txtMsg.BackColor = System.Drawing.SystemColors.Control;
            this.txtMsg.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtMsg.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.txtMsg.Location = new System.Drawing.Point(56, 16);
            this.txtMsg.Multiline = true;
            this.txtMsg.Name = "txtMsg";
            this.txtMsg.ReadOnly = true;
            this.txtMsg.Size = new System.Drawing.Size(320, 48);
            this.txtMsg.TabIndex = 1;
            this.txtMsg.TabStop = false;
            this.txtMsg.Text = "";
            // 
            // btnHelp
            // 
            this.btnHelp.BackColor = System.Drawing.Color.Transparent;
            this.btnHelp.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnHelp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.btnHelp.Location = new System.Drawing.Point(192, 72);
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.TabIndex = 2;
            this.btnHelp.Text = "Help";
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // picAlert
            // 
            this.picAlert.Location = new System.Drawing.Point(10, 24);
            this.picAlert.Name = "picAlert";
            this.picAlert.Size = new System.Drawing.Size(40, 32);
            this.picAlert.TabIndex = 3;
            this.picAlert.TabStop = false;
            // 
            // MessageBox
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(398, 104);
            this.ControlBox = false;
            this.Controls.Add(this.picAlert);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.txtMsg);
            this.Controls.Add(this.btnReturn);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MessageBox";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Dorlefen";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.MessageBox_Load);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Width grows with message length as 100 + 3 per character + 40, so 50 characters give
        /// 290. Above 800 it is capped, and the form, text box and buttons grow or move down by 50
        /// so longer text wraps onto more lines.
        /// </summary>
        private void MessageBox_Load(object sender, System.EventArgs e)
        {
            int width = 0;
            int msgWidth = 0;
            int btnLeft = 0;
            int helpLeft ;
            int x = 20;
            int y = 130;
        
            picAlert.Visible = false;
            if(SoltazoFileRW._iconToDisplay > 0)
            {
                picAlert.Visible = true;
                switch(SoltazoFileRW._iconToDisplay)
                {
                    case Constants.ERROR_ICON:
                        picAlert.Image = SystemIcons.Error.ToBitmap();
                        break;
                    case Constants.WARNING_ICON:
                        picAlert.Image = SystemIcons.Warning.ToBitmap();
                        break;
                    case Constants.QUESTION_ICON:
                        picAlert.Image = SystemIcons.Question.ToBitmap();
                        break;
                    case Constants.EXCLAMATION_ICON:
                        picAlert.Image = SystemIcons.Exclamation.ToBitmap();
                        break;
                    case Constants.INFO_ICON:
                        picAlert.Image = SystemIcons.Information.ToBitmap();
                        break;
                }
            }
            
            width = 100 +(messageToShow.Length*3)+40;
            
            if (width > 800)
            {
                
                width = 800;
                
                y = y + 50;
                txtMsg.Height = txtMsg.Height + 50;
                btnReturn.Top = btnReturn.Top + 50;
                btnHelp.Top = btnHelp.Top + 50;
                
            }
            // The icon adds 60 to the width and moves the text right by 40; resetting the shared
            // code here keeps the icon off the next box.
            if(SoltazoFileRW._iconToDisplay > 0)
            {
                width = width + 60;
                x=x+40;
                SoltazoFileRW._iconToDisplay = 0;
            }
            this.Width = width;
            msgWidth = width - 40;
            txtMsg.Width = msgWidth;
            txtMsg.Left = x;
            this.Height = y;

            
            if(showHelp)
            {
                btnHelp.Visible = true;
                // Centres the OK/Help pair: at width 290, OK sits at 60 and Help 96 further right
                // at 156; shown alone, OK sits at 290/2-35 = 110.
                btnLeft = (width/2)-85;
                helpLeft = btnLeft + 96;
                btnReturn.Left = btnLeft;
                btnHelp.Left = helpLeft;
            }
            else
            {
                btnHelp.Visible = false;
                btnLeft = (width/2)-35;
                btnReturn.Left = btnLeft;
            }
            txtMsg.Text = messageToShow;
            
            // Recentres because the size was changed above.
            this.CenterToScreen();
        }

        private void btnReturn_Click(object sender, System.EventArgs e)
        {
            SoltazoDR = DialogResult.OK;
            this.Close();
        }

        private void btnHelp_Click(object sender, System.EventArgs e)
        {
            // A _topic of 1 opens help.chm at the topic named by _helpLink; any other value looks
            // the link up in the index. The box then closes without setting SoltazoDR.
            if(_topic == 1)
            {
                System.Windows.Forms.Help.ShowHelp(this, Application.StartupPath + "/help.chm", HelpNavigator.Topic, _helpLink);
            }
            else
            {
                System.Windows.Forms.Help.ShowHelp(this, Application.StartupPath + "/help.chm", HelpNavigator.Index, _helpLink);
            }
            this.Close();
        }
    }
}
