namespace PELVAVIO.Data
{
  public interface IDataWriter : IDataProcess
  {
  }
}
