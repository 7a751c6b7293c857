/*
 * A topmost message form with OK and Cancel buttons that takes its text from the static
 * messageToShow and its icon choice from SoltazoFileRW._iconToDisplay. On Load it picks a system
 * icon, widens the form for long messages or an icon, and centres the buttons. Each button stores
 * its choice in the static SoltazoDR and closes the form, so callers read that field after the
 * form closes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using NPOI.HSSF.UserModel;

namespace VelmeDor
{
 public class SoltazoMsgBoxRC : System.Windows.Forms.Form
 {
  /// <summary>
  /// Static, so it holds the result of the last box closed, whichever instance that was.
  /// </summary>
  public static System.Windows.Forms.DialogResult SoltazoDR = System.Windows.Forms.DialogResult.None;
  private System.Windows.Forms.TextBox SoltazoMsg;
  private System.Windows.Forms.Button SoltazoMsgOK;
  private System.Windows.Forms.Button SoltazoMsgCancel;
  private System.Windows.Forms.PictureBox IconPB;
  /// <summary>
  /// Must be set to a non-null string before the form loads, because Load reads its Length.
  /// </summary>
  public  static string messageToShow;

  private const int MIN_MESSAGE_LENGTH = 100;
  private const int LARGE_WIDTH = 500;
  private const int SMALL_WIDTH = 300;
  private const int ADDED_MSG_LEFT_MARGIN = 40;
  private const int MSG_WIDTH_DELTA = 40;
  private const int TWO = 2;
  private const int BUTTON_WIDTH = 85;
  private const int BUTTON_OFFSET = 96;

  private System.ComponentModel.Container components = null;

  public SoltazoMsgBoxRC()
  {
   InitializeComponent();
  }

  protected override void Dispose( bool disposing )
  {
   if( disposing )
   {
    if (components != null)
    {
     components.Dispose();
    }
    // The image comes from ToBitmap in Load, so the form frees it here.
    if (IconPB.Image != null)
     IconPB.Image.Dispose();
   }
   base.Dispose( disposing );
  }

  private void InitializeComponent()
  {
   this.SoltazoMsgOK = new System.Windows.Forms.Button();
   this.SoltazoMsgCancel = new System.Windows.Forms.Button();
   this.SoltazoMsg = new System.Windows.Forms.TextBox();
   this.IconPB = new System.Windows.Forms.PictureBox();
   this.SuspendLayout();

   SoltazoMsgOK.BackColor = System.Drawing.Color.Transparent;
   SoltazoMsgOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
   SoltazoMsgOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
   SoltazoMsgOK.Location = new System.Drawing.Point(112, 72);
   SoltazoMsgOK.Name = "SoltazoMsgOK";
   SoltazoMsgOK.TabIndex = 0;
   SoltazoMsgOK.Text = "Ok";
   SoltazoMsgOK.Click += new System.EventHandler(this.OK_Click);
   SoltazoMsgCancel.BackColor = System.Drawing.Color.Transparent;
   SoltazoMsgCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
   SoltazoMsgCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
   SoltazoMsgCancel.Location = new System.Drawing.Point(208, 72);
   SoltazoMsgCancel.Name = "SoltazoMsgCancel";
   SoltazoMsgCancel.TabIndex = 0;
   SoltazoMsgCancel.Text = "Cancel";
   SoltazoMsgCancel.Click += new System.EventHandler(this.Cancel_Click);
   SoltazoMsg.BackColor = System.Drawing.SystemColors.Control;
   SoltazoMsg.BorderStyle = System.Windows.Forms.BorderStyle.None;
   SoltazoMsg.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
   SoltazoMsg.Location = new System.Drawing.Point(56, 16);
   SoltazoMsg.Multiline = true;
   SoltazoMsg.Name = "SoltazoMsg";
   SoltazoMsg.ReadOnly = true;
   SoltazoMsg.Size = new System.Drawing.Size(328, 48);
   SoltazoMsg.TabIndex = 1;
   SoltazoMsg.TabStop = false;
   SoltazoMsg.Text = "";
   SoltazoMsg.TextChanged += new System.EventHandler(this.SoltazoMsg_TextChanged);

   IconPB.Location = new System.Drawing.Point(10, 23);
   IconPB.Name = "IconPB";
   IconPB.Size = new System.Drawing.Size(40, 32);
   IconPB.TabIndex = 2;
   IconPB.TabStop = false;

   this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
   this.ClientSize = new System.Drawing.Size(394, 102);
   this.ControlBox = false;
   this.Controls.Add(this.IconPB);
   this.Controls.Add(this.SoltazoMsg);
   this.Controls.Add(this.SoltazoMsgOK);
   this.Controls.Add(this.SoltazoMsgCancel);
   this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
   this.MaximizeBox = false;
   this.MinimizeBox = false;
   this.Name = "SoltazoMsgBoxRC";
   this.ShowInTaskbar = false;
   this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
   this.Text = "Message";
   this.TopMost = true;
   this.Load += new System.EventHandler(this.SoltazoMsg_Load);
   this.ResumeLayout(false);
  }

  private void SoltazoMsg_Load(object sender, System.EventArgs e)
  {
   int formWidth;
   int msgWidth;
   int cancelLeft;
   int okLeft;
   int msgLeft = 20;
   int center;

   IconPB.Visible = false;

   if (SoltazoFileRW._iconToDisplay > 0)
   {
    IconPB.Visible = true;
   }

   switch (SoltazoFileRW._iconToDisplay)
   {
    case 0:
    {
     break;
    }
    case Constants.ERROR_ICON:
    {
     this.IconPB.Image = SystemIcons.Error.ToBitmap();
     break;
    }
    case Constants.WARNING_ICON:
    {
     this.IconPB.Image = SystemIcons.Warning.ToBitmap();
     break;
    }
    case Constants.QUESTION_ICON:
    {
     this.IconPB.Image = SystemIcons.Question.ToBitmap();
     break;
    }
    case Constants.EXCLAMATION_ICON:
    {
     this.IconPB.Image = SystemIcons.Exclamation.ToBitmap();
     break;
    }
    case Constants.INFO_ICON:
    {
     this.IconPB.Image = SystemIcons.Information.ToBitmap();
     break;
    }
    default:
    {
     break;
    }
   }

   // For example, a 120-character message gives width 500, or 560 with an icon.
   if (messageToShow.Length >= MIN_MESSAGE_LENGTH)
   {
    formWidth = LARGE_WIDTH;
   }
   else
   {
    formWidth = SMALL_WIDTH;
   }

   if (SoltazoFileRW._iconToDisplay > 0)
   {
    int iconWidth = 60;
    formWidth += iconWidth;
    msgLeft += ADDED_MSG_LEFT_MARGIN;
    // Clearing the choice means the next box shows no icon unless a caller sets it again.
    SoltazoFileRW._iconToDisplay = 0;
   }

   this.Width = formWidth;
   msgWidth = formWidth - MSG_WIDTH_DELTA;
   SoltazoMsg.Width = msgWidth;
   SoltazoMsg.Left = msgLeft;
   // For example, width 300 gives centre 150, OK at 65 and Cancel at 161, which leaves 11 pixels
   // between the 85-wide buttons.
   center = formWidth / TWO;
   okLeft = center - BUTTON_WIDTH;
   cancelLeft = okLeft + BUTTON_OFFSET;
   SoltazoMsgOK.Left = okLeft;
   SoltazoMsgCancel.Left = cancelLeft;
   SoltazoMsg.Text = messageToShow;
  }

  private void OK_Click(object sender, System.EventArgs e)
  {
   // OK reports Retry, not OK, so callers compare SoltazoDR with Retry.
   SoltazoMsgBoxRC.SoltazoDR = DialogResult.Retry;
   this.Close();
  }

  private void Cancel_Click(object sender, System.EventArgs e)
  {
   SoltazoMsgBoxRC.SoltazoDR = DialogResult.Cancel;
  this.Close();
 }

  private void SoltazoMsg_TextChanged(object sender, System.EventArgs e)
  {

  }
  }
}
