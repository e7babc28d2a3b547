/*
 * Exercises the main window through a subclass that calls its protected mouse, key and paint
 * handlers directly. Private state is read by reflection. The real timer is made to tick by
 * pumping messages until the walk stops or a deadline passes. Painting goes into an offscreen
 * bitmap so that pixel colors can be checked. Control points must be clicked before the start menu
 * item, since starting with a single point does not enable the timer.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using SmoothPath;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Form1Tests
{
	private static readonly int FrogColor = Color.FromArgb(60, 160, 60).ToArgb();

	private class Window : Form1
	{
		public void ClickAt(int x, int y)
		{
			this.OnMouseClick(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
		}

		public void PressKey(Keys key)
		{
			this.OnKeyDown(new KeyEventArgs(key));
		}

		public void ClickMenu(string name)
		{
			((ToolStripMenuItem)this.MainMenuStrip.Items[0]).DropDownItems[name].PerformClick();
		}

		public T Field<T>(string name)
		{
			// GetField is called on Form1 rather than on this subclass, because private fields of
			// a base class are not found through the derived type.
			return (T)typeof(Form1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this);
		}

		public bool Walking
		{
			get { return this.Field<Timer>("timer1").Enabled; }
		}

		public List<PointF> Trail
		{
			get { return this.Field<List<PointF>>("m_pointsPath"); }
		}

		// Pumps messages so that the real timer ticks, until the walk stops or the time runs out.
		public void Pump(int milliseconds)
		{
			Stopwatch watch = Stopwatch.StartNew();
			// DoEvents dispatches pending timer messages; the loop ends as soon as the timer
			// disables itself, or at the deadline if it never does.
			while (this.Walking && watch.ElapsedMilliseconds < milliseconds)
			{
				Application.DoEvents();
			}
		}

		public void WalkAWhile()
		{
			this.ClickAt(50, 100);
			this.ClickAt(450, 100);
			this.ClickMenu("inicioToolStripMenuItem");
			this.Pump(300);
		}

		public int PixelAt(PointF pt)
		{
			using (Bitmap bitmap = new Bitmap(this.ClientSize.Width, this.ClientSize.Height))
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				// Calling OnPaint with the bitmap's Graphics renders the scene without showing the
				// window; coordinates are then rounded to the nearest pixel.
				this.OnPaint(new PaintEventArgs(g, this.ClientRectangle));
				return bitmap.GetPixel((int)Math.Round(pt.X), (int)Math.Round(pt.Y)).ToArgb();
			}
		}
	}

	private static void Near(PointF expected, PointF actual, float within)
	{
		Assert.True(Math.Abs(expected.X - actual.X) <= within && Math.Abs(expected.Y - actual.Y) <= within, expected + " != " + actual);
	}

	[Fact]
	public void StartOpensTheWindowWithItsMenu()
	{
		List<string> shown = new List<string>();
		// Runs once the message loop goes idle after Main shows the window; closing the window
		// ends Application.Run, so the Invoke below returns.
		EventHandler idle = (sender, e) =>
		{
			Form opened = Application.OpenForms[0];
			ToolStripMenuItem menu = (ToolStripMenuItem)opened.MainMenuStrip.Items[0];
			shown.AddRange(new[] { opened.Text, menu.Text, menu.DropDownItems[0].Text, menu.DropDownItems[1].Text, menu.DropDownItems[3].Text });
			opened.Close();
		};
		Application.Idle += idle;
		typeof(Form1).Assembly.EntryPoint.Invoke(null, null);
		Application.Idle -= idle;
		Assert.Equal(new[] { "Suavizado de un camino A*", "Simulación", "Inicio", "Parar", "Borrar Todo" }, shown);
	}

	[Fact]
	public void ClickAddsAControlPointThatIsPainted()
	{
		using (Window window = new Window())
		{
			window.ClickAt(100, 200);
			Assert.Equal(Color.Red.ToArgb(), window.PixelAt(new PointF(100f, 200f)));
		}
	}

	[Fact]
	public void InicioWalksTheFrogFromTheFirstPointToTheLastThenStops()
	{
		using (Window window = new Window())
		{
			window.ClickAt(50, 100);
			window.ClickMenu("inicioToolStripMenuItem");
			// With only one control point, starting does not enable the timer.
			Assert.False(window.Walking);
			window.ClickAt(70, 110);
			window.ClickAt(90, 100);
			window.ClickMenu("inicioToolStripMenuItem");
			Assert.True(window.Walking);
			window.Pump(10000);
			Assert.False(window.Walking);
			List<PointF> trail = window.Trail;
			Near(new PointF(50f, 100f), trail[0], 3f);
			Near(new PointF(90f, 100f), trail[trail.Count - 1], 3f);
			Assert.Equal(FrogColor, window.PixelAt(window.Field<PointF>("m_frogPosition")));
			// A new start walks again from the first point and keeps the old trail.
			int count = trail.Count;
			window.ClickMenu("inicioToolStripMenuItem");
			window.Pump(10000);
			// Each full walk appends the same number of trail points, so the second walk doubles
			// the count.
			Assert.Equal(2 * count, trail.Count);
		}
	}

	[Fact]
	public void PararStopsTheFrog()
	{
		using (Window window = new Window())
		{
			window.WalkAWhile();
			window.ClickMenu("pararToolStripMenuItem");
			Assert.False(window.Walking);
			Assert.NotEmpty(window.Trail);
		}
	}

	[Fact]
	public void BorrarTodoClearsPointsAndTrail()
	{
		using (Window window = new Window())
		{
			window.WalkAWhile();
			window.ClickMenu("borrarTodoToolStripMenuItem");
			// A walk left running over no points would throw on every tick.
			Assert.False(window.Walking);
			Assert.Empty(window.Trail);
			Assert.Equal(0, window.Field<SoftPath>("m_path").CountPoints);
			Assert.NotEqual(Color.Red.ToArgb(), window.PixelAt(new PointF(450f, 100f)));
		}
	}

	[Fact]
	public void NumpadKeysChangeTheSpeedNeverBelowZero()
	{
		using (Window window = new Window())
		{
			window.PressKey(Keys.Add);
			Assert.Equal(5f, window.Field<float>("m_fVelocity"));
			window.PressKey(Keys.Control | Keys.Add);
			Assert.Equal(5f, window.Field<float>("m_fVelocity"));
			// Repeated decrements go past zero, so the final 0 shows that the speed is clamped
			// there rather than going negative.
			for (int i = 0; i < 6; i++)
			{
				window.PressKey(Keys.Subtract);
			}
			Assert.Equal(0f, window.Field<float>("m_fVelocity"));
		}
	}
}
