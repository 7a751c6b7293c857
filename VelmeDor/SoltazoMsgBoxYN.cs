/*
 * Modal Yes/No dialog: callers set the static messageToShow, show the form, and read the static
 * SoltazoDR, which the buttons set to Yes or No before closing. The Load handler chooses one of
 * two widths by message length, adds an optional system icon taken from the shared SoltazoFileRW
 * code, and centres the two buttons.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace VelmeDor
{
	/// <summary>
	/// Summary description for MessageBox2.
	/// </summary>
	public class SoltazoMsgBoxYN : System.Windows.Forms.Form
	{
		public System.Windows.Forms.Button CmdYes;
		private System.Windows.Forms.Button CmdNo;
		public static string messageToShow ;
		/// <summary>
		/// Not reset before each display, so it holds the last box's answer until a button is
		/// clicked.
		/// </summary>
		public static DialogResult SoltazoDR = DialogResult.None ; 
		
		private System.Windows.Forms.TextBox txtMsg;
		private System.Windows.Forms.PictureBox picAlert;
     
        /// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public SoltazoMsgBoxYN()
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
			this.CmdYes = new System.Windows.Forms.Button();
			this.CmdNo = new System.Windows.Forms.Button();
			this.txtMsg = new System.Windows.Forms.TextBox();
			this.picAlert = new System.Windows.Forms.PictureBox();
			this.SuspendLayout();
			// 
			// CmdYes
			// 
			this.CmdYes.BackColor = System.Drawing.Color.Transparent;
			this.CmdYes.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.CmdYes.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.CmdYes.Location = new System.Drawing.Point(111, 70);
			this.CmdYes.Name = "CmdYes";
			this.CmdYes.TabIndex = 0;
			this.CmdYes.Text = "&Yes";
			this.CmdYes.Click += new System.EventHandler(this.CmdYes_Click);
			// 
			// CmdNo
			// 
			this.CmdNo.BackColor = System.Drawing.Color.Transparent;
			this.CmdNo.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.CmdNo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.CmdNo.Location = new System.Drawing.Point(207, 70);
			this.CmdNo.Name = "CmdNo";
			this.CmdNo.TabIndex = 1;
			this.CmdNo.Text = "&No";
			this.CmdNo.Click += new System.EventHandler(this.CmdNo_Click);
			// 
			// txtMsg
			// 
			this.txtMsg.BackColor = System.Drawing.SystemColors.Control;
			this.txtMsg.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtMsg.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtMsg.Location = new System.Drawing.Point(64, 16);
			this.txtMsg.Multiline = true;
			this.txtMsg.Name = "txtMsg";
			this.txtMsg.ReadOnly = true;
			this.txtMsg.Size = new System.Drawing.Size(312, 48);
			this.txtMsg.TabIndex = 2;
			this.txtMsg.TabStop = false;
			this.txtMsg.Text = "";
			this.txtMsg.TextChanged += new System.EventHandler(this.txtMsg_TextChanged);
			// 
			// picAlert
			// 
			this.picAlert.Location = new System.Drawing.Point(9, 19);
			this.picAlert.Name = "picAlert";
			this.picAlert.Size = new System.Drawing.Size(40, 32);
			this.picAlert.TabIndex = 3;
			this.picAlert.TabStop = false;
			// 
			// MessageBox2
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(392, 100);
			this.ControlBox = false;
			this.Controls.Add(this.picAlert);
			this.Controls.Add(this.txtMsg);
			this.Controls.Add(this.CmdNo);
			this.Controls.Add(this.CmdYes);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "MessageBox2";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "MessageBox1";
			this.Load += new System.EventHandler(this.MessageBox2_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void MessageBox2_Load(object sender, System.EventArgs e)
		{
			int width=0;
			int msgWidth = 0;
			int btnLeft = 0;
			int noLeft = 0;
			int x = 20; //textbox left
			// Messages under 100 characters get width 300 and longer ones 500; the text box height
			// stays at 48, so longer text has to wrap within it.
			if (messageToShow.Length <100)
			{
				width =300;
			}
			else
			{
				width = 500;
			}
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
			// The icon adds 60 to the width and shifts the text by 40; the shared code is reset so
			// it applies to this box only.
			if(SoltazoFileRW._iconToDisplay > 0)
			{
				width = width + 60;
				x=x+40;
				SoltazoFileRW._iconToDisplay = 0;
			}
			this.Width = width;
			msgWidth = width - 40;
			txtMsg.Width = msgWidth;
			txtMsg.Left =x;
			// Centres the pair: at width 300, Yes sits at 65 and No at 161; with an icon the width
			// is 360, giving 95 and 191.
			btnLeft = (width/2)-85;
			noLeft = btnLeft + 96;
			CmdYes.Left = btnLeft;
			CmdNo.Left = noLeft;
			txtMsg.Text = messageToShow;
		}

		private void CmdYes_Click(object sender, System.EventArgs e)
		{
			SoltazoDR = DialogResult.Yes;
			this.Close();
			
		}

		private void CmdNo_Click(object sender, System.EventArgs e)
		{
			SoltazoDR = DialogResult.No;
			this.Close();
		}

		private void txtMsg_TextChanged(object sender, System.EventArgs e)
		{

		}
	}
}
