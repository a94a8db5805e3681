namespace MovieInteractive2
{
    partial class usButton
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.pbTheButton = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // pbTheButton
            // 
            this.pbTheButton.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pbTheButton.Appearance = System.Windows.Forms.Appearance.Button;
            this.pbTheButton.BackColor = System.Drawing.Color.Black;
            this.pbTheButton.FlatAppearance.CheckedBackColor = System.Drawing.Color.Black;
            this.pbTheButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Red;
            this.pbTheButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Red;
            this.pbTheButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.pbTheButton.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.pbTheButton.ForeColor = System.Drawing.Color.White;
            this.pbTheButton.Location = new System.Drawing.Point(0, 0);
            this.pbTheButton.Name = "pbTheButton";
            this.pbTheButton.Size = new System.Drawing.Size(75, 31);
            this.pbTheButton.TabIndex = 20;
            this.pbTheButton.Text = "Add";
            this.pbTheButton.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.pbTheButton.UseVisualStyleBackColor = true;
            this.pbTheButton.MouseLeave += new System.EventHandler(this.pbTheButton_MouseLeave);
            this.pbTheButton.MouseEnter += new System.EventHandler(this.pbTheButton_MouseEnter);
            this.pbTheButton.Click += new System.EventHandler(this.pbTheButton_Click);
            this.pbTheButton.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.pbTheButton_KeyPress);
            // 
            // usButton
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.pbTheButton);
            this.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "usButton";
            this.Size = new System.Drawing.Size(75, 31);
            this.Load += new System.EventHandler(this.usButton_Load);
            this.BackColorChanged += new System.EventHandler(this.usButton_BackColorChanged);
            this.FontChanged += new System.EventHandler(this.usButton_FontChanged);
            this.ForeColorChanged += new System.EventHandler(this.usButton_ForeColorChanged);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.CheckBox pbTheButton;
    }
}
