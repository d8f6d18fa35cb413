/*
 * Draws a list of labelled values as a PNG chart, either as bars or as a pie with a legend. Items
 * are added one by one through AddItem or in bulk from a DataTable, and all of them are kept in
 * _items. Build reads that list and renders the chart into _bitmap, which Save writes to a file
 * and SaveToSession stores as bytes. Build must therefore run before either save method, because
 * _bitmap is only created there. Adding items first also matters: the bar width, bar spacing and
 * the chart width are all worked out from how many items there are.
 */
using System;
using System.Data;
using System.Collections;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Mail;
using System.Web.Services;
using System.Web.Configuration;
using System.Web.Security;
using System.Web.SessionState;
using System.Data.Odbc;
using System.Data.SqlClient;
using System.Data.Common;

namespace WebReports2 {
  /// <summary>
  /// One data point: Base is the caption, Value1 is the value that gets drawn, and Percent1 is
  /// filled in by CalcPercents before a pie is drawn.
  /// </summary>
  public class ChartItem {
    private string _base;
    private double _value1;
    private double _value2;
    private double _percent1;

    public string Base { get { return _base; } set { _base = value; } }

    public double Value1 { get { return _value1; } set { _value1 = value; } }

    public double Value2 { get { return _value2; } set { _value2 = value; } }

    public double Percent1 { get { return _percent1; } set { _percent1 = value; } }
  }

  /// <summary>
  /// Compares two items for ArrayList.Sort, largest Value1 first; both arguments are cast straight
  /// to ChartItem.
  /// </summary>
  public class ChartItemComparer: IComparer {
    public int Compare(object x, object y) {
      ChartItem ItemA = (ChartItem)x;
      ChartItem ItemB = (ChartItem)y;
      // Negated so sorting puts the largest Value1 first.
      return -ItemA.Value1.CompareTo(ItemB.Value1);
    }
    
  }

  public class Chart {

    /// <summary>
    /// Bar width and gap step down as the item count passes 5 and 20.
    /// </summary>
    private const int cItemCount1 = 5; // Max for 30 width
    private const int cItemCount2 = 20; // Max for 20 width
    private const int cItemCount3 = 28; // Max for 12 width

    private const int cBarSpan1 = 20;
    private const int cBarWidth1 = 30;
    private const int cBarSpan2 = 10;
    private const int cBarWidth2 = 20;
    private const int cBarSpan3 = 5;
    private const int cBarWidth3 = 12;

    private const int cDefaultHeight = 200;
    private const int cMinimalWidth = 360;
    private const int cDefaultMarginLeft = 10;
    private const int cDefaultMarginTop = 40; 
    private const int cDefaultMarginBottom = 20;
    private const int cDefaultCaptionTop = 10;
    private const int cAxisCaptionMargin = 2;
    private const int cPieLegendColumnMargin = 15;
    private const int cPieLegendItemSpan = 17;
    private const int cMaxPercentSum = 90;
    private const int cMaxLegendNumber = 8;
    private const int cPieLegendBoxWidth = 10;
    private const int cPieLegendBoxSpan = 5;
    private const string cOthersCaption = "Others";

    private int _height;
    private int _width;
    private Bitmap _bitmap;
    private Color _backgroundColor;
    private Color _borderColor;
    private Color _fontColor;
    private Color _barColor1;
    private string _title;
    private ChartStyle _style;
    private ArrayList _items;


    /// <summary>
    /// The gap between bars shrinks as items are added: 1 to 5 items give 20, 6 to 20 give 10, and
    /// more than 20 give 5.
    /// </summary>
    public int BarSpan {
      get {
        if (_items.Count <= cItemCount1)
          return cBarSpan1;
        if (_items.Count <= cItemCount2)
          return cBarSpan2;
        return cBarSpan3;
      }
    }

    /// <summary>
    /// Steps down at the same counts as BarSpan: 30, then 20, then 12. For example, 10 items give
    /// bars 20 wide with gaps of 10.
    /// </summary>
    public int BarWidth {
      get {
        if (_items.Count <= cItemCount1)
          return cBarWidth1;
        if (_items.Count <= cItemCount2)
          return cBarWidth2;
        return cBarWidth3;
      }
    }

    /// <summary>
    /// Worked out again on every read, so Build sees the item count at the moment it runs.
    /// </summary>
    public int Width {
      get {
        if (Style == ChartStyle.Bars) {
          // Margins plus bars plus gaps: 3 items give 10 + 90 + 40 + 10 = 150, raised to the 360
          // minimum.
          int W = cDefaultMarginLeft + BarWidth * _items.Count + BarSpan * (_items.Count - 1) + cDefaultMarginLeft;
          if (W < cMinimalWidth) W = cMinimalWidth;
          return W;
        } else {
          // Pie charts use the width set by the caller, which defaults to 0.
          return _width;
        }
      }
      set { _width = value; }
    }

    public int Height { get { return _height; } set { _height = value; } }

    public Color BackgroundColor { get { return _backgroundColor; } set { _backgroundColor = value; } }

    public Color BorderColor { get { return _borderColor; } set { _borderColor = value; } }

    public Color FontColor { get { return _fontColor; } set { _fontColor = value; } }

    public Color BarColor1 { get { return _barColor1; } set { _barColor1 = value; } }

    public string Title { get { return _title; } set { _title = value; } }

    public ChartStyle Style { get { return _style; } set { _style = value; } }

    /// <summary>
    /// Slices and their legend boxes take these colours in order, by slice index after sorting.
    /// </summary>
    private Color[] cPieColors = { Color.Orange, Color.Green, Color.Yellow, Color.Red, Color.Navy, Color.Silver, Color.Maroon, Color.Blue };

    /// <summary>
    /// Width is not set here; for bars it comes from the item count, while a pie needs the caller
    /// to set it.
    /// </summary>
    public Chart() {
      Height = cDefaultHeight;
      BackgroundColor = Color.White;
      BorderColor = Color.Gray;
      FontColor = Color.Black;
      Style = ChartStyle.Bars;
      _items = new ArrayList();
    }

    /// <summary>
    /// Starts from 0, so with no items, or only negative ones, the maximum is 0; every bar height
    /// is divided by this value.
    /// </summary>
    public double ValueMax {
      get {
        double Res = 0;
        for (int i = 0; i < _items.Count; i++) {
          ChartItem ChtItem = (ChartItem)_items[i];
          if (ChtItem.Value1 > Res)
            Res = ChtItem.Value1;
        }
        return Res;
      }
    }

    /// <summary>
    /// The plain total of Value1, negative values included; CalcPercents divides by it.
    /// </summary>
    public double ValueSum {
      get {
        double Res = 0;
        for (int i = 0; i < _items.Count; i++)
          Res += ((ChartItem)_items[i]).Value1;
        return Res;
      }
    }

    /// <summary>
    /// The new item is appended and returned so the caller can fill it in; the order items are
    /// added in is the left-to-right bar order.
    /// </summary>
    public ChartItem AddItem() {
      ChartItem Item = new ChartItem();
      _items.Add(Item);
      return Item;
    }

    public void LoadData(DataTable table, string baseField, string valueField) {
      for (int i = 0; i < table.Rows.Count; i++) {
        DataRow Row = table.Rows[i];
        // Rows deleted in place, such as empty terminals, are skipped.
        if (Row.RowState != DataRowState.Deleted) {
          ChartItem Item = AddItem();
          Item.Base = Row[baseField].ToString();
          Item.Value1 = Convert.ToDouble(Row[valueField]);
        }
      }
    }

    /// <summary>
    /// Each item's share of the total, as a percentage: values 30 and 10 give 75 and 25.
    /// </summary>
    private void CalcPercents() {
      double Sum = ValueSum;
      for (int i = 0; i < _items.Count; i++) {
        ChartItem Item = (ChartItem)_items[i];
        // With a zero sum every percent comes out NaN.
        Item.Percent1 = (Item.Value1 / Sum) * 100;
      }
    }

    /// <summary>
    /// Draws the whole chart in one pass; calling it again replaces the earlier bitmap.
    /// </summary>
    public void Build() {
      Rectangle BodyRect = new Rectangle(0, 0, Width, Height);
      // Add margins for body
      BodyRect.X = cDefaultMarginLeft;
      BodyRect.Y = cDefaultMarginTop;
      // The left margin is taken from both sides; with the default height of 200 the body runs
      // from y 40 to y 180, so it is 140 tall.
      BodyRect.Width = Width - BodyRect.X * 2;
      BodyRect.Height = Height - cDefaultMarginTop - cDefaultMarginBottom;
      // Create drawing tools
      Pen BorderPen = new Pen(BorderColor);
      Font NormalFont = new Font("Arial", 8);
      Font BigFont = new Font("Arial", 14, FontStyle.Bold);
      Brush BackgroundBrush = new SolidBrush(BackgroundColor);
      Brush Bar1Brush = new SolidBrush(BarColor1);
      Brush FontBrush = new SolidBrush(FontColor);
      // Create the bitmap and graphics
      _bitmap = new Bitmap(Width, Height);
      Graphics bitmapGraphics = Graphics.FromImage(_bitmap);
      // Draw frame & title
      bitmapGraphics.FillRectangle(BackgroundBrush, 0, 0, Width, Height);
      bitmapGraphics.DrawRectangle(BorderPen, 0, 0, Width - 1, Height - 1);
      bitmapGraphics.DrawString(Title, BigFont, FontBrush, new PointF(BodyRect.X, cDefaultCaptionTop));
      // Draw data
      // variants
      if (Style == ChartStyle.Bars) {
        bitmapGraphics.DrawLine(BorderPen, BodyRect.Left, BodyRect.Bottom, BodyRect.Right, BodyRect.Bottom); // Axis Y
        for (int i = 0; i < _items.Count; i++) {
          ChartItem Item = (ChartItem)_items[i];
          int X, Y, W, H;
          W = BarWidth;
          try {
            // Double division does not throw; a zero maximum gives NaN, and the cast yields an
            // undefined int.
            H = (int)((Item.Value1 / ValueMax) * (BodyRect.Bottom - BodyRect.Top));
          } catch (Exception) {
            H = 0; // заплатка на неопределенность
          }
          // A negative value would give a negative height, so it is clamped to an empty bar.
          if (H < 0)
            H = 0;
          // Bar i starts after i bars and i gaps.
          X = BodyRect.Left + i * BarSpan + i * W;
          // Bars grow upward from the body bottom: with a maximum of 50, a value of 25 gives H =
          // 70 and Y = 180 - 70 = 110.
          Y = BodyRect.Bottom - H;
          // Bar
          Rectangle BarRect = new Rectangle(X, Y, W, H);
          // The outline is drawn after the fill so the border stays visible; the caption sits just
          // below the bottom edge.
          bitmapGraphics.FillRectangle(Bar1Brush, BarRect);
          bitmapGraphics.DrawRectangle(BorderPen, BarRect);
          // Caption
          bitmapGraphics.DrawString(Item.Base, NormalFont, FontBrush, new PointF(X, Y + H + cAxisCaptionMargin));
        }
      }
      // The circle takes the left square of the body, and the legend is drawn in a column to its
      // right.
      if (Style == ChartStyle.Pie) {
        // Graph
        Rectangle PieRect = new Rectangle(BodyRect.Location, BodyRect.Size);
        // Width is set to height so the ellipse is a circle.
        PieRect.Width = PieRect.Height; // make a circle
        bitmapGraphics.DrawEllipse(BorderPen, PieRect);
        // Sorting first puts the largest slices in the legend before grouping.
        _items.Sort(new ChartItemComparer());
        this.CalcPercents();
        double PercSum = 0;
        double Ang1 = 0, Ang2;
        for (int i = 0; i < _items.Count; i++) {
          ChartItem Item = (ChartItem)_items[i];
          // Sums
          bool GroupIt = (PercSum >= cMaxPercentSum) || (i >= cMaxLegendNumber);
          string PieItemCaption;
          double PieItemValue;
          if (GroupIt) {
            PieItemCaption = cOthersCaption;
            PieItemValue = (100 - PercSum);
          } else {
            PieItemCaption = Item.Base;
            PieItemValue = Item.Percent1;
          }
          // Draw a pie
          Ang2 = 3.6 * PieItemValue;
          // Colors repeat after 8 entries, which matches the 8-slice limit.
          int C = i % cPieColors.Length;
          Brush PieBrush = new SolidBrush(cPieColors[C]);
          bitmapGraphics.FillPie(PieBrush, PieRect, (float)Ang1, (float)Ang2);
          bitmapGraphics.DrawPie(BorderPen, PieRect, (float)Ang1, (float)Ang2);
          Ang1 += Ang2;
          // Legend
          Rectangle LegendRect = new Rectangle(PieRect.Right + cPieLegendColumnMargin, PieRect.Top + i * cPieLegendItemSpan, cPieLegendBoxWidth, cPieLegendBoxWidth);
          bitmapGraphics.FillRectangle(PieBrush, LegendRect);
          // The same brush fills both the slice and its legend box, so it is disposed only after
          // both are drawn.
          PieBrush.Dispose();
          bitmapGraphics.DrawRectangle(BorderPen, LegendRect);
          bitmapGraphics.DrawString(string.Format("{0}% {1}", Math.Round(PieItemValue), PieItemCaption),
            NormalFont, FontBrush, LegendRect.Right + cPieLegendBoxSpan, LegendRect.Top - 2);
          // Count to move next
          PercSum += Item.Percent1;
          // Stop if the value sum achieved the limit
          if (GroupIt)
            break;
        }
      }
      // Release the drawing tools; the bitmap stays for saving
      bitmapGraphics.Dispose();
      BorderPen.Dispose(); NormalFont.Dispose(); BigFont.Dispose();
      BackgroundBrush.Dispose(); Bar1Brush.Dispose(); FontBrush.Dispose();
    }

    /// <summary>
    /// Creates the file or overwrites it; other readers may open it while it is being written.
    /// </summary>
    public void Save(string aFileName) {
      using (FileStream F = new FileStream(aFileName, FileMode.Create, FileAccess.Write, FileShare.Read)) {
        _bitmap.Save(F, ImageFormat.Png);
      }
    }

    /// <summary>
    /// Stores the PNG bytes in session state under the key ID; the stream is only used to turn the
    /// image into a byte array.
    /// </summary>
    public void SaveToSession(string ID, HttpSessionState Session) {
      using (MemoryStream F = new MemoryStream()) {
        _bitmap.Save(F, ImageFormat.Png);
        Session[ID] = F.ToArray();
      }
    }

  }
}
