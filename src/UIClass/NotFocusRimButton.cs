/*
 * A standard Button that never draws the dotted focus rectangle, because it tells Windows Forms
 * that focus cues are never to be shown.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Workflow.UIClass
{
	[Description("Raises an event when the user clicks it.")]
	[ToolboxBitmap(typeof(NotFocusRimButton))]
	[ToolboxItem(true)]
	[ToolboxItemFilter("System.Windows.Forms")]
	public class NotFocusRimButton : Button
	{
		[DllImport("user32.dll")]
		private static extern IntPtr GetWindowDC(IntPtr hWnd);

		[DllImport("user32.dll")]
		private static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

		/// <summary>
		/// Windows Forms checks this before painting focus cues, so returning false hides them even
		/// after keyboard navigation.
		/// </summary>
		protected override bool ShowFocusCues
		{
			get
			{
				return false;
			}
		}
	}
}
