namespace PELVAVIO.Data
{
  public interface IDataFormatter : IDataProcess
  {
  }
}
