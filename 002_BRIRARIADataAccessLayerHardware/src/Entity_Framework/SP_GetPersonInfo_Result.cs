/*
 * Describes one row of the person-list stored procedure as an Entity Framework complex type with
 * five nullable string columns. Each setter raises the changing/changed notification pair around
 * its assignment, so an owning context can observe the edit. SetValidValue with true accepts null
 * for every column. DataContract with IsReference lets DataContractSerializer serialize rows while
 * preserving object identity.
 */
namespace BRIRARIA.DataAccessLayer.Hardware.Entity_Framework
{
    using System;
    using System.Data.Entity.Core.EntityClient;
    using System.Data.Entity.Core.Objects;
    using System.Data.Entity.Core.Objects.DataClasses;
    using System.Data.Entity.SqlServer;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    /// <summary>
    /// The EdmComplexType names must equal the type in the BRIRARIAModel conceptual model, because
    /// the function import maps its results by that name.
    /// </summary>
    [DataContract(IsReference=true), EdmComplexType(NamespaceName="BRIRARIAModel", Name="SP_GetPersonInfo_Result"), Serializable]
    public class SP_GetPersonInfo_Result : ComplexObject
    {
        private string _PerNo;
        private string _FullName;
        private string _KartNo;
        private string _Section;
        private string _WorkGroup;

        [DataMember, EdmScalarProperty(EntityKeyProperty = false, IsNullable = true)]
        public string PerNo
        {
            get
            {
                return this._PerNo;
            }
            set
            {
                // ReportPropertyChanging must come before the store and ReportPropertyChanged
                // after it. Unlike the Id setter in SpecialCard, these setters fire even when the
                // value is unchanged.
                this.ReportPropertyChanging("PerNo");
                // SetValidValue(value, true) allows null, whereas CardNumber in SpecialCard passes
                // false and throws on null.
                this._PerNo = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("PerNo");
            }
        }

        [DataMember, EdmScalarProperty(EntityKeyProperty = false, IsNullable = true)]
        public string FullName
        {
            get
            {
                return this._FullName;
            }
            set
            {
                this.ReportPropertyChanging("FullName");
                this._FullName = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("FullName");
            }
        }

        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = true), DataMember]
        public string KartNo
        {
            get
            {
                return this._KartNo;
            }
            set
            {
                this.ReportPropertyChanging("KartNo");
                this._KartNo = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("KartNo");
            }
        }

        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = true), DataMember]
        public string Section
        {
            get
            {
                return this._Section;
            }
            set
            {
                this.ReportPropertyChanging("Section");
                this._Section = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("Section");
            }
        }

        [DataMember, EdmScalarProperty(EntityKeyProperty = false, IsNullable = true)]
        public string WorkGroup
        {
            get
            {
                return this._WorkGroup;
            }
            set
            {
                this.ReportPropertyChanging("WorkGroup");
                this._WorkGroup = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("WorkGroup");
            }
        }
    }
}
