/*
 * Data grid text column that colors each cell's text and picks bold or regular per row through two
 * caller-supplied delegates. Paint draws DataView rows itself and hands every other source, or any
 * failure, to the base painting with the colored brush. Edit passes a request on only when the
 * column is not ReadOnly.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Diagnostics;

namespace ELM.AdvisorClient
{
	public class DataGridColoredTextBoxColumn : DataGridTextBoxColumn
	{
		private delegateGetColorForRow m_getColorForRow;
		private delegateGetFontBold m_getFontBold;

		/// <summary>
		/// Both delegates are called with the row index on every paint; if one is null, each paint
		/// falls back to the default drawing.
		/// </summary>
		public DataGridColoredTextBoxColumn(
			delegateGetColorForRow getColorForRow,
			delegateGetFontBold getFontBold) : base()
		{
			m_getColorForRow = getColorForRow;
			m_getFontBold = getFontBold;
		}


		protected override void Paint(
			Graphics g,
			Rectangle bounds,
			CurrencyManager source,
			int row,
			Brush backBrush,
			Brush foreBrush,
			bool alignToRight)
		{
			bool callDefaultImplementation = true;
			Brush coloredBrush = null;
			try
			{
				coloredBrush = new SolidBrush(m_getColorForRow(row));
				foreBrush = coloredBrush;

				// Only an exact DataView qualifies; a type derived from it takes the default path.
				if (source.List.GetType() == typeof(System.Data.DataView))
				{
					DataRowView data = ((System.Data.DataView)source.List)[row];
					System.Drawing.FontStyle fontStyle;
					if (m_getFontBold(row))
					{
						fontStyle = FontStyle.Bold;
					}
					else
					{
						fontStyle = FontStyle.Regular;
					}
					using (System.Drawing.Font font = new Font(this.DataGridTableStyle.DataGrid.Font,fontStyle))
					{
						g.FillRectangle(backBrush, bounds);
						// The text area shrinks by one pixel at top and bottom, so a 20-pixel-high
						// cell draws its text in 18.
						bounds.Inflate(0, -1);
						g.DrawString(data[this.MappingName].ToString(), font, foreBrush,
							bounds);
					}
					callDefaultImplementation = false;
				}
				else
				{
					callDefaultImplementation = true;
				}
			}
			catch(Exception ex)
			{
				Trace.WriteLine(String.Format("Error in DataGridColoredTextBoxColumn::Paint - {0}", ex.Message));
			}
			finally
			{
				// The flag starts true and turns false only after the custom drawing finishes, so
				// an exception anywhere in it still gets the cell painted by the base class.
				if (callDefaultImplementation)
				{
				    base.Paint(g,bounds, source, row,backBrush, foreBrush, alignToRight );
				}
				if (coloredBrush != null)
				{
					coloredBrush.Dispose();
				}
			}
		}

		protected override void Edit(
			CurrencyManager source,
			int row,
			Rectangle bounds,
			bool readOnly,
			string instantText,
			bool cellIsVisible)
		{
			// disable the base class edit-on-double-click
			if (!ReadOnly)
			{
				base.Edit(
					source,
					row,
					bounds,
					readOnly,
					instantText,
					cellIsVisible);	
			}
		}
	}
}
