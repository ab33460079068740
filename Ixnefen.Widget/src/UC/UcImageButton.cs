/*
 * Image-based button: a PictureBox docked to fill the control shows ImageNormal or ImageSelected
 * depending on Selected, and the control resizes itself to the image shown. Because the picture
 * covers the whole surface, mouse input is taken from picImage. Moving over the picture sets a
 * hand cursor and a flag that makes later Paint events re-apply the image. A click raises
 * OnExecute.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Ixnefen.Widget.UC
{
	public class UcImageButton : UserControl
	{
		public delegate void FormControlButtonEventHandler();
		public event FormControlButtonEventHandler OnExecute;
		bool m_Selected;
		Image m_ImageNormal;
		Image m_ImageSelected;
		bool m_Inited						= false;
		bool m_MouseOnButton				= false;

		private System.Windows.Forms.PictureBox picImage;
		private System.ComponentModel.IContainer components = null;


		public UcImageButton()
		{
			InitializeComponent();
		}

		/// <summary>
		/// This Property manage User's select.
		/// </summary>
		public bool Selected
		{
			get
			{
				return m_Selected;
			}
			set
			{
				m_Selected = value;
				ChangeImage();
			}
		}

		#region Image
		/// <summary>
		/// This Property manage button image(for mouse off).
		/// </summary>
		public Image ImageNormal
		{
			get
			{
				return m_ImageNormal;
			}
			set
			{
				// Only the picture is changed here; the size follows the image once ChangeImage
				// runs on the next Selected change or paint.
				picImage.Image = value;
				m_ImageNormal = value;
			}
		}

		/// <summary>
		/// This Property manage button image(for mouse on).
		/// </summary>
		public Image ImageSelected
		{
			get
			{
				return m_ImageSelected;
			}
			set
			{
				m_ImageSelected = value;
			}
		}


		/// <summary>
		/// When the image for the current state is null, the previous image and size stay as they
		/// are.
		/// </summary>
		private void ChangeImage()
		{
			if (Selected)
			{
				if (m_ImageSelected != null)
				{
					picImage.Image	= m_ImageSelected;
					picImage.Size	= m_ImageSelected.Size;
					this.Size		= m_ImageSelected.Size;
				}
			}
			else 
			{
				if (m_ImageNormal != null)
				{
					picImage.Image	= m_ImageNormal;
					picImage.Size	= m_ImageNormal.Size;
					this.Size		= m_ImageNormal.Size;
				}
			}
			this.UpdateStyles();
		}  

		private void FormControlButtonImage_Paint(object sender, PaintEventArgs e)
		{
			// The first paint always runs ChangeImage so the control takes the image's size. After
			// that it runs only while the pointer is over the button.
			if (m_MouseOnButton || !m_Inited)
				ChangeImage();
			m_Inited = true;
		}


		#endregion

		#region Event

		private void picImage_MouseMove(object sender, MouseEventArgs e)
		{
			m_MouseOnButton = true;
			this.Cursor = Cursors.Hand;
		}

		private void picImage_MouseLeave(object sender, EventArgs e)
		{
			m_MouseOnButton = false;
			this.Cursor = Cursors.Default;
		}

		private void picImage_Click(object sender, EventArgs e)
		{
			// Skipped when there are no subscribers, so a click then does nothing.
			if (this.OnExecute != null)
				this.OnExecute();
		}

		#endregion

		#region Component Designer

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
			this.picImage = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.picImage)).BeginInit();
			this.SuspendLayout();
			// 
			// picImage
			// 
			this.picImage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.picImage.Location = new System.Drawing.Point(0, 0);
			this.picImage.Name = "picImage";
			this.picImage.Size = new System.Drawing.Size(285, 212);
			this.picImage.TabIndex = 0;
			this.picImage.TabStop = false;
			this.picImage.MouseLeave += new System.EventHandler(this.picImage_MouseLeave);
			this.picImage.MouseMove += new System.Windows.Forms.MouseEventHandler(this.picImage_MouseMove);
			this.picImage.Click += new System.EventHandler(this.picImage_Click);
			// 
			// UcImageButton
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.picImage);
			this.DoubleBuffered = true;
			this.Name = "UcImageButton";
			this.Size = new System.Drawing.Size(285, 212);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.FormControlButtonImage_Paint);
			((System.ComponentModel.ISupportInitialize)(this.picImage)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion
	}
}
