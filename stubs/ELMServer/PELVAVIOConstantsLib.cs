// Stand-in for the ELM server's constants type library (PELVAVIOConstantsLib): the property ids,
// database roles and agent XML kinds the ELM parts name. Values are the stand-in's own, but for the
// evaluation-expired (4718597) and current-alerts (4718599) ids that the code writes as numbers.
namespace PELVAVIOConstantsLib
{
	public enum PELVAVIOPropertyIdEnum
	{
		tntpiPDConnectionString = 1001,
		tntpiPDDirectConnectionString = 1002,
		PELVAVIO_PROPID_LOGIN_DEFAULT_DBCONNECT_STRING = 1003,
		PELVAVIO_Prop_BackupDir = 1004,
		PELVAVIO_Prop_FullImportDir = 1005,
		kWZProperties_ServerConfiguration = 1006,
		pelvavio_prop_License_Usage_Type = 1007,
		PELVAVIOPropLicenseExpired = 1008,
		PELVAVIOPropertyIdModifiedTime = 1009,
		PELVAVIOPropertyIdStatsXmlUnavailableAgents = 1010,
		PELVAVIOPropertyIdUnavailableAgents = 1011,
		PELVAVIOProperty_AGENT_PLATFORM = 1012,
		PELVAVIOProperty_HasAM = 1013,
		PELVAVIO_PI_AGENTS = 1014,
		PELVAVIO_PI_ITEM_PARSED_INDEX = 1015,
		PELVAVIOPropEvaluationExpired = 4718597,
		PELVAVIOPropCurrentAlerts = 4718599,
	}

	public enum DATABASE_ROLE
	{
		ACq_DATABASE_PRIMARY = 0,
		ACq_DATABASE_FAILOVER = 1,
	}

	public enum PELVAVIOAgentXmlEnum
	{
		pelvavio_agent_xml_last_report = 1,
	}
}
