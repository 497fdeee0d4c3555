// Marks this assembly as holding the EOSDBModel entity classes, and declares the relationships their navigation
// properties name, as the EF designer puts them beside generated EntityObject classes. Without EdmSchema, EF
// matches CLR classes to the model by name and also finds the LINQ to SQL classes of the same names.
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Core.Objects.DataClasses;
using BRIRARIA.DataAccessLayer.Hardware.Entity_Framework;

[assembly: EdmSchemaAttribute()]
[assembly: EdmRelationshipAttribute("EOSDBModel", "FK__Connectio__Hardw__0425A276", "Hardware", RelationshipMultiplicity.One, typeof(Hardware), "Connection", RelationshipMultiplicity.Many, typeof(Connection), true)]
[assembly: EdmRelationshipAttribute("EOSDBModel", "FK__DBExportF__DBExp__1CF15040", "DBExport", RelationshipMultiplicity.One, typeof(DBExport), "DBExportField", RelationshipMultiplicity.Many, typeof(DBExportField), true)]
[assembly: EdmRelationshipAttribute("EOSDBModel", "FK__HardwareP__Hardw__09DE7BCC", "Hardware", RelationshipMultiplicity.One, typeof(Hardware), "HardwareParkingSetting", RelationshipMultiplicity.ZeroOrOne, typeof(HardwareParkingSetting), true)]
[assembly: EdmRelationshipAttribute("EOSDBModel", "FK__HardwareR__Hardw__07020F21", "Hardware", RelationshipMultiplicity.One, typeof(Hardware), "HardwareReadSchedule", RelationshipMultiplicity.Many, typeof(HardwareReadSchedule), true)]
[assembly: EdmRelationshipAttribute("EOSDBModel", "FK__Hardware__Hardwa__014935CB", "HardwareGroup", RelationshipMultiplicity.One, typeof(HardwareGroup), "Hardware", RelationshipMultiplicity.Many, typeof(Hardware), true)]
[assembly: EdmRelationshipAttribute("EOSDBModel", "FK__ServiceEx__Appli__15502E78", "ServiceExportApplication", RelationshipMultiplicity.One, typeof(ServiceExportApplication), "ServiceExportApplicationHardware", RelationshipMultiplicity.Many, typeof(ServiceExportApplicationHardware), true)]
[assembly: EdmRelationshipAttribute("EOSDBModel", "FK__UserHardw__UserI__36B12243", "User", RelationshipMultiplicity.One, typeof(User), "UserHardware", RelationshipMultiplicity.Many, typeof(UserHardware), true)]
[assembly: EdmRelationshipAttribute("EOSDBModel", "FK__WinKart__Hardwar__1FCDBCEB", "HardwareGroup", RelationshipMultiplicity.One, typeof(HardwareGroup), "WinKart", RelationshipMultiplicity.Many, typeof(WinKart), true)]
[assembly: EdmRelationshipAttribute("EOSDBModel", "FK_PrivalinTimeAttendance_PrivalinTimeAttendance", "HardwareGroup", RelationshipMultiplicity.One, typeof(HardwareGroup), "PrivalinTimeAttendance", RelationshipMultiplicity.Many, typeof(PrivalinTimeAttendance), true)]
[assembly: EdmRelationshipAttribute("EOSDBModel", "FK_SendJobsCardsList_SendValidCardsJobs", "SendValidCardsJobs", RelationshipMultiplicity.One, typeof(SendValidCardsJobs), "SendJobsCardsList", RelationshipMultiplicity.Many, typeof(SendJobsCardsList), true)]
[assembly: EdmRelationshipAttribute("EOSDBModel", "FK_SendJobsCLocksList_SendJobsCLocksList", "SendValidCardsJobs", RelationshipMultiplicity.One, typeof(SendValidCardsJobs), "SendJobsCLocksList", RelationshipMultiplicity.Many, typeof(SendJobsCLocksList), true)]
