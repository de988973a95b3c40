namespace PELVAVIO.Data
{
  public interface IDataReader : IDataProcess
  {
  }
}
