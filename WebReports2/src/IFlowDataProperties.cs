/*
 * Lets a master page move its filter controls into the page data (BindParams) and show the loaded
 * data (BindData).
 */
namespace WebReports2
{
  public interface IFlowDataProperties
  {
    void BindParams();
    void BindData();
  }
}
