namespace PELVAVIO.Data
{
    public class DataContainer : global::System.Ref
    {
		public DataContainer()
		{
		}

		public DataContainer(object oKey) : base(oKey)
		{
		}

		public DataContainer(object oKey, object oContent) : base(oKey, oContent)
        {
        }

        public DataContainer(object oKey, object oContent, object oParent) : base(oKey, oContent, oParent)
        {
        }
    }
}
