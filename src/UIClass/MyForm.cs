/*
 * Draws a custom frame on a Windows Forms window: a filled 25-pixel title band, an optional icon,
 * a border rectangle, the caption text and an optional vertical gradient below the band. The
 * appearance properties store their values and, except for the gradient switch, invalidate the
 * form. WndProc reads them on paint, create, child-activate and size messages, draws through a
 * whole-window device context, then passes every message on to the base handler.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;

namespace Workflow.UIClass
{
	[ToolboxBitmap(typeof(MyForm))]
	[ToolboxItemFilter("System.Windows.Forms")]
	[Description("Raises an event when the user clicks it.")]
	[ToolboxItem(true)]
	
	public class MyForm : System.Windows.Forms.Form
	{
		private const int WM_NCCREATE=0x81;//窗体创建 
		private const int WM_PAINT=0x0F;
		private const int WM_SIZE=0x5;
		private const int WM_CHILDACTIVATE=0x22;
		private const int WM_DESTROY=0x0;

		private bool _HotTrack=true;
		/// <summary>
		/// These defaults match the DefaultValue attributes below, so the designer writes a colour
		/// into generated code only once it is changed.
		/// </summary>
		private Color _BorderColor=Color.FromArgb(167,166,170);
		private float _BorderWidth=1;
		private Color _HotColor=Color.FromArgb(212,208,200);
		private bool _IsMouseOver=false;
		private bool _isBackPaint=false;
		[DllImport("user32.dll")]
		private static extern IntPtr GetWindowDC (IntPtr hWnd);
		[DllImport("user32.dll")]
		private static extern int ReleaseDC (IntPtr hWnd,IntPtr hDC);				
		/// <summary>
		/// 获得一个值，指示当前窗体边框的宽度
		/// </summary>
		[Category("外观")]
		[Description("获得一个值，指示当前窗体边框的宽度")]
		[DefaultValue(1f)]
		public float BorderWidth
		{
			get{return _BorderWidth;}
			set
            {
                _BorderWidth = value;
                this.Invalidate();
            }
		}
		/// <summary>
		/// 获得或设置控件的边框颜色
		/// </summary>
		[Category("外观")]
		[Description("获得或设置控件的边框颜色")]
		[DefaultValue(typeof(System.Drawing.Color), "#A7A6AA")]
		public Color BorderColor
		{
			get { return _BorderColor; }
			set 
            { 
                _BorderColor = value;
                this.Invalidate();
            }
		}

		/// <summary>
		/// 获得或设置标题栏颜色
		/// </summary>
		[Category("外观")]
		[Description("获得或设置标题栏颜色")]
		[DefaultValue(typeof(System.Drawing.Color), "#D4D0C8")]
		public Color HotColor
		{
			get { return _HotColor; }
			set 
            { 
                _HotColor = value;
                this.Invalidate();
            }
		}
		/// <summary>
		/// 获得或设置指示当前窗体背景是否采用渐变色来从重绘
		/// </summary>
		[Category("外观")]
		[Description("获得或设置指示当前窗体背景是否采用渐变色来从重绘")]
		[DefaultValue(false)]
		public bool IsBackPaint
		{
			get{return _isBackPaint;}
			// This setter does not invalidate, so a change shows up only when one of the handled
			// messages next arrives.
			set{_isBackPaint=value;}
		}

        public MyForm()
		{
			
		}
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
		}
		
		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
		}
		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
		}
		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);
		}
		protected override void WndProc(ref Message m)
		{
			if(m.Msg==WM_PAINT||m.Msg==WM_NCCREATE||m.Msg==WM_CHILDACTIVATE||m.Msg==WM_SIZE)
			{

				// GetWindowDC covers the whole window, non-client area included, so (0,0) is the
				// outer top-left corner; ReleaseDC below must be paired with it.
				IntPtr hDC=GetWindowDC(m.HWnd);

				Graphics g=Graphics.FromHdc(hDC);
				System.Drawing.Size rightTop=System.Windows.Forms.SystemInformation.CaptionButtonSize;
				System.Drawing.Size bottomRight=new Size(rightTop.Width,System.Windows.Forms.SystemInformation.CaptionButtonSize.Height);
				// The band height is fixed at 25 pixels whatever the font; the gradient polygons
				// start at that same y.
				using(SolidBrush back=new SolidBrush(HotColor))
					g.FillRectangle(back,0,0,Width,25);  //画标题栏背景色 
				if(Icon!=null && ShowIcon)
				{
					g.DrawIcon(Icon,new Rectangle(2,2,20,20));  //画图标 
				}
					// Drawing to Width-1 and Height-1 keeps the right and bottom lines inside the
					// window, e.g. x=291 on a 292-wide form.
					using(Pen pen=new System.Drawing.Pen(BorderColor,BorderWidth))
						g.DrawRectangle(pen,
							0,0,
							Width-1,
							Height-1); //画窗体边框线 
   
				if(this.Text.Length>0)
				{
					using(SolidBrush text=new SolidBrush(ForeColor))
						g.DrawString (this.Text,this.Font,text,24,6);  //画标题 
				}
				if(_isBackPaint)
				{
					Rectangle rect=new Rectangle(0,0,200,200);
					// The brush spans 200 pixels and tiles by default, so on a 600-pixel-tall form
					// the gradient repeats three times.
					using(LinearGradientBrush brush=new LinearGradientBrush(rect,BackColor,_HotColor,LinearGradientMode.Vertical))
					{
						// The two triangles share the diagonal from (Width,25) to (0,Height) and
						// together fill the area below the band.
						g.FillPolygon(brush,new Point[]{new Point(0,Height),new Point(Width,Height),new Point(Width,25)});
						g.FillPolygon(brush,new Point[]{new Point(0,25),new Point(Width,25),new Point(0,Height)});
					}
				}

			    // The Graphics object is disposed before the DC is released.
			    g.Dispose();
				ReleaseDC(m.HWnd,hDC);
			}
			
			// Make sure you leave this 
            base.WndProc(ref m);
		}
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// MyForm
			// 
			this.ClientSize = new System.Drawing.Size(292, 266);
			this.Name = "MyForm";
			this.ResumeLayout(false);

		}
	}
}
