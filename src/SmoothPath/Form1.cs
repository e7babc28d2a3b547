using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace SmoothPath
{
	public partial class Form1 : Form
	{
		private IContainer components;

		private Timer timer1;

		private MenuStrip menuStrip1;

		private ToolStripMenuItem simulaciónToolStripMenuItem;

		private ToolStripMenuItem inicioToolStripMenuItem;

		private ToolStripMenuItem pararToolStripMenuItem;

		private ToolStripSeparator toolStripSeparator1;

		private ToolStripMenuItem borrarTodoToolStripMenuItem;

		private SoftPath m_path;

		/// <summary>
		/// Centre of the frog image; it starts at the origin and keeps its last value after a walk
		/// ends or everything is cleared.
		/// </summary>
		private PointF m_frogPosition;

		private float m_fVelocity;

		/// <summary>
		/// Distance walked along the path, in the same straight-line units as SoftPath.Lenght.
		/// </summary>
		private float m_dist;

		private Bitmap m_imageCrazyFrog;

		private List<PointF> m_pointsPath;

		public Form1()
		{
			this.InitializeComponent();
			this.m_path = new SoftPath();
			this.m_pointsPath = new List<PointF>();
			// frog.png is a plain placeholder for the frog's art.
			this.m_imageCrazyFrog = new Bitmap(typeof(Form1), "frog.png");
			this.m_fVelocity = 4f;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.menuStrip1 = new System.Windows.Forms.MenuStrip();
			this.simulaciónToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.inicioToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.pararToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.borrarTodoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.menuStrip1.SuspendLayout();
			base.SuspendLayout();
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.simulaciónToolStripMenuItem });
			this.menuStrip1.Location = new System.Drawing.Point(0, 0);
			this.menuStrip1.Name = "menuStrip1";
			this.menuStrip1.Size = new System.Drawing.Size(555, 24);
			this.menuStrip1.TabIndex = 0;
			this.menuStrip1.Text = "menuStrip1";
			this.simulaciónToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { this.inicioToolStripMenuItem, this.pararToolStripMenuItem, this.toolStripSeparator1, this.borrarTodoToolStripMenuItem });
			this.simulaciónToolStripMenuItem.Name = "simulaciónToolStripMenuItem";
			this.simulaciónToolStripMenuItem.Size = new System.Drawing.Size(68, 20);
			this.simulaciónToolStripMenuItem.Text = "Simulación";
			this.inicioToolStripMenuItem.Name = "inicioToolStripMenuItem";
			this.inicioToolStripMenuItem.Size = new System.Drawing.Size(142, 22);
			this.inicioToolStripMenuItem.Text = "Inicio";
			this.inicioToolStripMenuItem.Click += new System.EventHandler(this.inicioToolStripMenuItem_Click);
			this.pararToolStripMenuItem.Name = "pararToolStripMenuItem";
			this.pararToolStripMenuItem.Size = new System.Drawing.Size(142, 22);
			this.pararToolStripMenuItem.Text = "Parar";
			this.pararToolStripMenuItem.Click += new System.EventHandler(this.pararToolStripMenuItem_Click);
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(139, 6);
			this.borrarTodoToolStripMenuItem.Name = "borrarTodoToolStripMenuItem";
			this.borrarTodoToolStripMenuItem.Size = new System.Drawing.Size(142, 22);
			this.borrarTodoToolStripMenuItem.Text = "Borrar Todo";
			this.borrarTodoToolStripMenuItem.Click += new System.EventHandler(this.borrarTodoToolStripMenuItem_Click);
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.BackColor = System.Drawing.SystemColors.ControlLightLight;
			base.ClientSize = new System.Drawing.Size(555, 500);
			base.Controls.Add(this.menuStrip1);
			base.MainMenuStrip = this.menuStrip1;
			base.Name = "Form1";
			this.Text = "Suavizado de un camino A*";
			base.MouseClick += new System.Windows.Forms.MouseEventHandler(this.Form1_MouseClick);
			base.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Form1_KeyDown);
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			base.ResumeLayout(false);
			base.PerformLayout();
		}

		private void moveFrame()
		{
			// At the default speed of 4 this adds 2 per tick, so a path of length 100 ends after
			// 50 ticks.
			this.m_dist += this.m_fVelocity * 0.5f;
			if (this.m_dist < this.m_path.Lenght)
			{
				this.m_frogPosition = this.m_path.getLocationInPath(this.m_dist);
				this.m_pointsPath.Add(this.m_frogPosition);
			}
			else
			{
				// The distance is not clamped, so the frog stays at the last in-range position it
				// reached.
				this.timer1.Enabled = false;
			}
			base.Invalidate();
		}

		private void addPointControl(Point pt)
		{
			this.m_path.addControlPoints(new PointF(pt.X, pt.Y));
			base.Invalidate();
		}

		private PointF interpolateCatmull_Rom(Point pt0, Point pt1, Point pt2, Point pt3, float u)
		{
			PointF pos = default(PointF);
			float u3 = u * u * u;
			float u2 = u * u;
			double f1 = -0.5 * u3 + u2 - 0.5 * u;
			double f2 = 1.5 * u3 - 2.5 * u2 + 1.0;
			double f3 = -1.5 * u3 + 2.0 * u2 + 0.5 * u;
			double f4 = 0.5 * u3 - 0.5 * u2;
			pos.X = (float)(pt0.X * f1 + pt1.X * f2 + pt2.X * f3 + pt3.X * f4);
			pos.Y = (float)(pt0.Y * f1 + pt1.Y * f2 + pt2.Y * f3 + pt3.Y * f4);
			return pos;
		}

		private void removeAll()
		{
			this.m_path.removeControlsPoints();
			this.m_pointsPath.Clear();
		}

		private void Form1_MouseClick(object sender, MouseEventArgs e)
		{
			this.addPointControl(e.Location);
		}

		private void timer1_Tick(object sender, EventArgs e)
		{
			this.moveFrame();
		}

		private void inicioToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Lenght needs at least two control points, so with fewer there is no walk.
			if (this.m_path.CountPoints < 2)
			{
				return;
			}
			// The trail from earlier walks is not cleared, so a new run draws on top of it.
			this.m_dist = 0f;
			this.timer1.Enabled = true;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Graphics g = e.Graphics;
			for (int i = 0; i < this.m_path.CountPoints; i++)
			{
				PointF pt = this.m_path[i];
				g.FillEllipse(Brushes.Red, pt.X - 3f, pt.Y - 3f, 6f, 6f);
			}
			// DrawLines needs at least two points.
			if (this.m_pointsPath.Count > 1)
			{
				g.DrawLines(Pens.Blue, this.m_pointsPath.ToArray());
			}
			float width = this.m_imageCrazyFrog.Width;
			float height = this.m_imageCrazyFrog.Height;
			g.DrawImage(this.m_imageCrazyFrog, this.m_frogPosition.X - width / 2f, this.m_frogPosition.Y - height / 2f, width, height);
		}

		private void pararToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.timer1.Enabled = false;
		}

		private void borrarTodoToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// With no points left, a running walk would throw on every tick.
			this.timer1.Enabled = false;
			this.removeAll();
			base.Invalidate();
		}

		private void Form1_KeyDown(object sender, KeyEventArgs e)
		{
			// These are the numeric keypad plus and minus keys, and the new speed applies from the
			// next tick.
			if (e.KeyData == Keys.Add)
			{
				this.m_fVelocity += 1f;
			}
			if (e.KeyData == Keys.Subtract)
			{
				this.m_fVelocity -= 1f;
				// A speed of 0 freezes the frog while the timer keeps running.
				if (this.m_fVelocity < 0f)
				{
					this.m_fVelocity = 0f;
				}
			}
		}
	}
}
