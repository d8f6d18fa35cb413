/*
 * Master page for the terminal group report. BindData passes dtTerminals from the page's
 * DGroupTerminal data to the terminal grid.
 */
using System;

namespace WebReports2
{
  public partial class MGroupTerminal : MasterDataUI, IFlowDataProperties
  {
    public DGroupTerminal PageData
    {
      // The hosting page's PageData must be a DGroupTerminal, or the cast throws.
      get { return (DGroupTerminal)((PageDataUI)Page).PageData; }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
    }

    public void BindParams()
    {
    }

    public void BindData()
    {
      dgGridTerminals.Refresh(PageData.dtTerminals);
    }
  }
}
