/*
 * Shows a borderless popup of read-only text with a close button and a checkbox, drawn as a speech
 * bubble whose pointer touches a given screen point. The full constructor stores that anchor
 * point, sets the text and size, then calls setLocation, which moves the window and sets the form
 * Padding so the pointer side gets a wider empty strip. The Paint handler reads the same Padding
 * and alignment to draw the border, outline the pointer and fill it. Callers read the checkbox
 * through getNeverMore.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Mibelix.Banco.Print.Forms {
	public class dlgInfo : System.Windows.Forms.Form {
		/// <summary>
		/// Chooses where the pointer sits: on the top edge (leftTop, rightTop), on the bottom edge
		/// (leftBottom, rightBottom), or centred on the right edge (rightMiddle).
		/// </summary>
		public enum EnumTriangleAlignment {
			leftTop,
			rightTop,
			leftBottom,
			rightBottom,
			rightMiddle,

		}

		/// <summary>
		/// TRIANGLE_SPACE is the width of the pointer's base, and its half, 13, recurs below as the
		/// offset to the apex. TRIANGLE_PADDING is the pointer's distance from the left or right
		/// side.
		/// </summary>
		private const int TRIANGLE_PADDING = 40;
		private const int TRIANGLE_SPACE = 26;
		private const int PADDING_NORMAL = 5;
		/// <summary>
		/// Padding on the pointer side; the pointer is drawn inside this strip, outside the docked
		/// panels.
		/// </summary>
		private const int PADDING_FOR_TRIANGLE = 30;

		private Panel pnlText;
		private TextBox txt;
		internal Panel pnlBottom;
		internal Button cmdClose;
		private CheckBox chk;
		internal Panel pnlBottomLine;
		/// <summary>
		/// Every border and pointer line uses this 1-pixel pen.
		/// </summary>
		private Pen _pen = new Pen(Brushes.DarkGray, 1);
		private Point _location = Point.Empty;
		EnumTriangleAlignment _triangleAlignment = EnumTriangleAlignment.leftTop;
		/// <summary>
		/// Fill for the rightMiddle pointer, the same gray as the text panel.
		/// </summary>
		private Brush _brushMiddleRight = new SolidBrush(Color.FromArgb(242, 242, 242));

		public dlgInfo() {
			// InitializeComponent must run first, because init then replaces the designer's white
			// BackColor and the text box colour.
			InitializeComponent();
			init();
		}

		public dlgInfo(Size size, Point location, string content, EnumTriangleAlignment triangleAlignment, bool largeFonts)
			: this() {
			_location = location;
			txt.Text = content;
			Size = size;
			if(largeFonts) {
				// Grows each side by 20 percent with integer division, for example 300x200 becomes
				// 360x240.
				Size = new Size(size.Width + (size.Width * 20 / 100), size.Height + (size.Height * 20 / 100));
			}
			_triangleAlignment = triangleAlignment;
			// Runs after Size is set, because the offsets below read Size.Height and
			// ClientRectangle.Width.
			setLocation();
		}

		private void init() {
			// With Magenta as TransparencyKey, the parts the controls and Paint handler leave
			// uncovered, such as the padding strip around the pointer, show through.
			this.BackColor = System.Drawing.Color.Magenta;
			TransparencyKey = System.Drawing.Color.Magenta;

			txt.BackColor = Color.FromArgb(242, 242, 242);
		}

		private void setLocation() {
			switch(_triangleAlignment) {
				case EnumTriangleAlignment.leftTop:
					Top = _location.Y;
					// The apex is drawn at client x = 40 + 13 = 53, so Left = X - 53 puts it on
					// the anchor; for anchor X = 500, Left = 447.
					Left = Convert.ToInt32(_location.X - TRIANGLE_PADDING - 13);
					Padding = new Padding(PADDING_NORMAL, PADDING_FOR_TRIANGLE, PADDING_NORMAL, PADDING_NORMAL);
				break;
				case EnumTriangleAlignment.rightTop:
					Top = _location.Y;
					// The apex is at client x = Width - 40 - 26 + 13 = Width - 53, so Left = X -
					// Width + 53 aligns it with the anchor.
					Left = Convert.ToInt32(_location.X - ClientRectangle.Width + TRIANGLE_PADDING + 13);
					Padding = new Padding(PADDING_NORMAL, PADDING_FOR_TRIANGLE, PADDING_NORMAL, PADDING_NORMAL);
				break;
				case EnumTriangleAlignment.leftBottom:
					// Bottom alignments place the whole window above the anchor point.
					Top = _location.Y - Size.Height;
					Left = Convert.ToInt32(_location.X - TRIANGLE_PADDING - 13);
					Padding = new Padding(PADDING_NORMAL, PADDING_NORMAL, PADDING_NORMAL, PADDING_FOR_TRIANGLE);
				break;
				case EnumTriangleAlignment.rightBottom:
					Top = _location.Y - Size.Height;
					Left = Convert.ToInt32(_location.X - ClientRectangle.Width + TRIANGLE_PADDING + 13);
					Padding = new Padding(PADDING_NORMAL, PADDING_NORMAL, PADDING_NORMAL, PADDING_FOR_TRIANGLE);
				break;
				case EnumTriangleAlignment.rightMiddle:
					Top = _location.Y - Size.Height / 2;
					// The window's right edge ends TRIANGLE_PADDING pixels left of the anchor, and
					// it is centred vertically on it.
					Left = Convert.ToInt32(_location.X - ClientRectangle.Width - TRIANGLE_PADDING);
					Padding = new Padding(PADDING_NORMAL, PADDING_NORMAL, PADDING_FOR_TRIANGLE, PADDING_NORMAL);
				break;
			}
		}

		public bool getNeverMore() {
			return chk.Checked;
		}

		private void frmInfo_Paint(object sender, System.Windows.Forms.PaintEventArgs e) {
			System.Drawing.PointF[] points = null;
			// For the top and bottom alignments this holds the x of the pointer's base. For
			// rightMiddle it holds the y, Height / 2 - 13.
			int triangleY = 0;
			// minY and maxY are the top and bottom border rows, just outside the padded content
			// area.
			int minY = Padding.Top - 1;
			int maxY = ClientRectangle.Height - Padding.Bottom;
			switch(_triangleAlignment) {
				case EnumTriangleAlignment.leftTop:
					triangleY = TRIANGLE_PADDING;
					break;
				case EnumTriangleAlignment.rightTop:
					triangleY = ClientRectangle.Width - TRIANGLE_PADDING - TRIANGLE_SPACE;
					break;
				case EnumTriangleAlignment.leftBottom:
					triangleY = TRIANGLE_PADDING;
					break;
				case EnumTriangleAlignment.rightBottom:
					triangleY = ClientRectangle.Width - TRIANGLE_PADDING - TRIANGLE_SPACE;
					break;
				case EnumTriangleAlignment.rightMiddle:
					triangleY = ClientRectangle.Height / 2 - 13;
					break;
			}

			e.Graphics.DrawLine(_pen, new Point(Padding.Left - 1, Padding.Top - 1), new Point(Padding.Left - 1, ClientRectangle.Height - Padding.Bottom));

			//right
			if(_triangleAlignment != EnumTriangleAlignment.rightMiddle) {
				e.Graphics.DrawLine(_pen, new Point(ClientRectangle.Width - Padding.Right, Padding.Top), new Point(ClientRectangle.Width - Padding.Right, ClientRectangle.Height - Padding.Bottom));

			} else {
				// On the right edge the border is split into two lines, leaving a TRIANGLE_SPACE
				// gap where the pointer sits.
				e.Graphics.DrawLine(_pen, ClientRectangle.Width - Padding.Right, Padding.Top, ClientRectangle.Width - Padding.Right, triangleY);
				e.Graphics.DrawLine(_pen, ClientRectangle.Width - Padding.Right, triangleY + TRIANGLE_SPACE, ClientRectangle.Width - Padding.Right, maxY);

				Point p1 = new Point(ClientRectangle.Width - Padding.Right + 13, Convert.ToInt32(triangleY + 13));
				// p1 and p2 are one pixel apart, so each side of the pointer is drawn twice,
				// giving a 2-pixel outline.
				Point p2 = new Point(ClientRectangle.Width - Padding.Right + 12, Convert.ToInt32(triangleY + 13));

				e.Graphics.DrawLine(_pen, p1, new Point(ClientRectangle.Width - Padding.Right, triangleY));
				e.Graphics.DrawLine(_pen, p2, new Point(ClientRectangle.Width - Padding.Right, triangleY + 1));

				e.Graphics.DrawLine(_pen, p2, new Point(ClientRectangle.Width - Padding.Right, triangleY + TRIANGLE_SPACE));
				e.Graphics.DrawLine(_pen, p1, new Point(ClientRectangle.Width - Padding.Right, triangleY + TRIANGLE_SPACE - 1));
				// The polygon inside the pointer outline, filled after the borders are drawn.
				points = new PointF[] {
					new PointF(ClientRectangle.Width - Padding.Right + 12, Convert.ToInt32(triangleY + 13)),
					new PointF(ClientRectangle.Width - Padding.Right - 1, triangleY + TRIANGLE_SPACE -1),
					new PointF(ClientRectangle.Width - Padding.Right - 1, triangleY + 1),
					new PointF(ClientRectangle.Width - Padding.Right + 12, Convert.ToInt32(triangleY + 13)),
				};
			}

			//bottom left corner / bottom
			if(_triangleAlignment == EnumTriangleAlignment.leftTop || _triangleAlignment == EnumTriangleAlignment.rightTop || _triangleAlignment == EnumTriangleAlignment.rightMiddle) {
				e.Graphics.DrawLine(_pen, new Point(Padding.Left - 1, maxY), new Point(ClientRectangle.Width - Padding.Right, maxY));
			} else {
				e.Graphics.DrawLine(_pen, Padding.Left - 1, maxY, triangleY, maxY);
				e.Graphics.DrawLine(_pen, triangleY + TRIANGLE_SPACE, maxY, ClientRectangle.Width - Padding.Left, maxY);
				// The apex sits a fixed 17 and 16 pixels above the bottom of the window, inside
				// the 30-pixel bottom padding.
				var p1 = new Point(Convert.ToInt32(triangleY + 13), ClientRectangle.Height - 17);
				var p2 = new Point(Convert.ToInt32(triangleY + 13), ClientRectangle.Height - 16);
				e.Graphics.DrawLine(_pen, p1, new Point(triangleY, maxY));
				e.Graphics.DrawLine(_pen, p2, new Point(triangleY - 1, maxY));

				e.Graphics.DrawLine(_pen, p2, new Point(triangleY + TRIANGLE_SPACE + 1, maxY));
				e.Graphics.DrawLine(_pen, p1, new Point(triangleY + TRIANGLE_SPACE, maxY));
				points = new PointF[] {
					new PointF(Convert.ToSingle(triangleY + 13), ClientRectangle.Height - 17),
					new PointF(triangleY + TRIANGLE_SPACE, ClientRectangle.Height - Padding.Bottom),
					new PointF(triangleY , ClientRectangle.Height - Padding.Bottom - 1),
					new PointF(Convert.ToSingle(triangleY + 13), ClientRectangle.Height - 18),
				};

			}

			// top
			if(_triangleAlignment == EnumTriangleAlignment.leftBottom || _triangleAlignment == EnumTriangleAlignment.rightBottom || _triangleAlignment == EnumTriangleAlignment.rightMiddle) {
				e.Graphics.DrawLine(_pen, new Point(Padding.Left - 1, minY), new Point(ClientRectangle.Width - Padding.Right, minY));
			} else {
				e.Graphics.DrawLine(_pen, Padding.Left - 1, minY, triangleY, Padding.Top - 1);
				e.Graphics.DrawLine(_pen, triangleY + TRIANGLE_SPACE, minY, ClientRectangle.Width - Padding.Left, minY);
				// The apex is at a fixed y of 16 and 15, inside the 30-pixel top padding.
				var p1 = new Point(Convert.ToInt32(triangleY + 13), 16);
				var p2 = new Point(Convert.ToInt32(triangleY + 13), 15);
				e.Graphics.DrawLine(_pen, p1, new Point(triangleY, minY));
				e.Graphics.DrawLine(_pen, p2, new Point(triangleY - 1, minY));

				e.Graphics.DrawLine(_pen, p2, new Point(triangleY + TRIANGLE_SPACE + 1, minY));
				e.Graphics.DrawLine(_pen, p1, new Point(triangleY + TRIANGLE_SPACE, minY));
				points = new PointF[] {
					new PointF(Convert.ToSingle(triangleY + 13), 16),
					new PointF(triangleY + TRIANGLE_SPACE, Padding.Top),
					new PointF(triangleY, Padding.Top),
					new PointF(Convert.ToSingle(triangleY + 13), 17),
				};
			}

			//background and triangle			
			var p = new GraphicsPath(FillMode.Alternate);

			// Each alignment assigns points in exactly one branch above: rightMiddle in the right
			// branch, the bottom alignments in the bottom branch, the top alignments in the top
			// branch.
			p.AddLines(points);
			p.CloseFigure();

			if(_triangleAlignment != EnumTriangleAlignment.rightMiddle) {
				e.Graphics.FillPath(Brushes.White, p);
			} else {
				e.Graphics.FillPath(_brushMiddleRight, p);
			}
			p.Dispose();

			// Runs on every repaint and moves keyboard focus to the checkbox.
			chk.Focus();
		}

		private void cmdClose_Click(object sender, System.EventArgs e) {
			Close();
		}

		protected override void Dispose(bool disposing) {
			if(disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Vom Windows Form-Designer generierter Code
		System.ComponentModel.IContainer components = null;

		private void InitializeComponent() {
			this.pnlText = new System.Windows.Forms.Panel();
			this.txt = new System.Windows.Forms.TextBox();
			this.pnlBottom = new System.Windows.Forms.Panel();
			this.cmdClose = new System.Windows.Forms.Button();
			this.chk = new System.Windows.Forms.CheckBox();
			this.pnlBottomLine = new System.Windows.Forms.Panel();
			this.pnlText.SuspendLayout();
			this.pnlBottom.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlText
			// 
			this.pnlText.BackColor = System.Drawing.Color.FromArgb(242, 242, 242);
			this.pnlText.Controls.Add(this.txt);
			this.pnlText.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlText.Location = new System.Drawing.Point(3, 3);
			this.pnlText.Name = "pnlText";
			this.pnlText.Padding = new System.Windows.Forms.Padding(15);
			this.pnlText.Size = new System.Drawing.Size(386, 207);
			this.pnlText.TabIndex = 2;
			// 
			// txt
			// 
			this.txt.AcceptsReturn = true;
			this.txt.AcceptsTab = true;
			this.txt.BackColor = System.Drawing.SystemColors.ActiveCaption;
			this.txt.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txt.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txt.Location = new System.Drawing.Point(15, 15);
			this.txt.Multiline = true;
			this.txt.Name = "txt";
			this.txt.ReadOnly = true;
			this.txt.Size = new System.Drawing.Size(356, 177);
			this.txt.TabIndex = 0;
			this.txt.TabStop = false;
			// 
			// pnlBottom
			// 
			this.pnlBottom.BackColor = System.Drawing.Color.White;
			this.pnlBottom.Controls.Add(this.chk);
			this.pnlBottom.Controls.Add(this.cmdClose);
			this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlBottom.Location = new System.Drawing.Point(3, 210);
			this.pnlBottom.Name = "pnlBottom";
			this.pnlBottom.Padding = new System.Windows.Forms.Padding(5);
			this.pnlBottom.Size = new System.Drawing.Size(386, 36);
			this.pnlBottom.TabIndex = 3;
			// 
			// cmdClose
			// 
			this.cmdClose.Dock = System.Windows.Forms.DockStyle.Right;
			this.cmdClose.Location = new System.Drawing.Point(286, 5);
			this.cmdClose.Name = "cmdClose";
			this.cmdClose.Size = new System.Drawing.Size(95, 26);
			this.cmdClose.TabIndex = 0;
			this.cmdClose.Text = "Schließen";
			this.cmdClose.UseVisualStyleBackColor = true;
			this.cmdClose.Click += new System.EventHandler(this.cmdClose_Click);
			// 
			// chk
			// 
			this.chk.AutoSize = true;
			this.chk.Location = new System.Drawing.Point(15, 11);
			this.chk.Name = "chk";
			this.chk.Size = new System.Drawing.Size(195, 17);
			this.chk.TabIndex = 1;
			this.chk.Text = "Diese Meldung nicht mehr anzeigen";
			this.chk.UseVisualStyleBackColor = true;
			// 
			// pnlBottomLine
			// 
			this.pnlBottomLine.BackColor = System.Drawing.Color.Gainsboro;
			this.pnlBottomLine.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlBottomLine.Location = new System.Drawing.Point(3, 209);
			this.pnlBottomLine.Name = "pnlBottomLine";
			this.pnlBottomLine.Size = new System.Drawing.Size(386, 1);
			this.pnlBottomLine.TabIndex = 4;
			// 
			// dlgInfo
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(392, 276);
			this.Controls.Add(this.pnlBottomLine);
			this.Controls.Add(this.pnlText);
			this.Controls.Add(this.pnlBottom);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "dlgInfo";
			this.Padding = new System.Windows.Forms.Padding(3, 3, 3, 30);
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "frmInfo";
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmInfo_Paint);
			this.pnlText.ResumeLayout(false);
			this.pnlText.PerformLayout();
			this.pnlBottom.ResumeLayout(false);
			this.pnlBottom.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
