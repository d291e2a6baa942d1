/*
 * An About dialog. The constructor fills its labels from the program information on CommCls,
 * joining PrgVer, PrgBuild and PrgRevison with dots for the version line.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DBMon {
	/// <summary>
	/// バージョン情報画面
	/// </summary>
	public class frmAbout : System.Windows.Forms.Form {
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.Label lblVer;
		private System.Windows.Forms.Label lblCopyright;
		private System.Windows.Forms.Button btnOK;

		private CommCls cCom;

		private void InitializeComponent(){
			this.lblName = new System.Windows.Forms.Label();
			this.lblVer = new System.Windows.Forms.Label();
			this.lblCopyright = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblName
			// 
			this.lblName.AutoSize = true;
			this.lblName.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Bold);
			this.lblName.Location = new System.Drawing.Point(12, 12);
			this.lblName.Name = "lblName";
			this.lblName.TabIndex = 0;
			// 
			// lblVer
			// 
			this.lblVer.AutoSize = true;
			this.lblVer.Location = new System.Drawing.Point(14, 40);
			this.lblVer.Name = "lblVer";
			this.lblVer.TabIndex = 1;
			// 
			// lblCopyright
			// 
			this.lblCopyright.AutoSize = true;
			this.lblCopyright.Location = new System.Drawing.Point(14, 60);
			this.lblCopyright.Name = "lblCopyright";
			this.lblCopyright.TabIndex = 2;
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(177, 86);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 3;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			// 
			// frmAbout
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnOK;
			this.ClientSize = new System.Drawing.Size(264, 118);
			this.Controls.Add(this.lblName);
			this.Controls.Add(this.lblVer);
			this.Controls.Add(this.lblCopyright);
			this.Controls.Add(this.btnOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmAbout";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "バージョン情報";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		public frmAbout(){
			InitializeComponent();
			cCom = new CommCls();
			cCom.getAssInfo();
			lblName.Text = cCom.PrgName;
			lblVer.Text = "バージョン " + cCom.PrgVer + "." + cCom.PrgBuild + "." + cCom.PrgRevison;
			lblCopyright.Text = cCom.PrgCopyright;
		}
	}
}
