/*
 * Pairs an integer code with a task; both stay settable afterwards.
 */
using Calnorex.Commons.Tasks;

public class MapVariationTask
{
  public MapVariationTask(int code,ITask task)
  {
    Code = code;
    Task= task;
  }

  public int Code { get; set;}
  public ITask Task { get; set; }
}
