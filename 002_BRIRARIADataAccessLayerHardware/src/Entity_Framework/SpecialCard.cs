/*
 * Maps the SpecialCard entity of the EOSDBModel model: a long key, a required card number and two
 * integer codes. A factory fills all four values, and a read-only label is derived from CardType.
 * Setters notify before and after each change so that tracking and SaveChanges pick up edits.
 */
namespace BRIRARIA.DataAccessLayer.Hardware.Entity_Framework
{
    using System;
    using System.Data.Entity.Core.EntityClient;
    using System.Data.Entity.Core.Objects;
    using System.Data.Entity.Core.Objects.DataClasses;
    using System.Data.Entity.SqlServer;
    using System.Runtime.CompilerServices;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    [Serializable, EdmEntityType(NamespaceName="EOSDBModel", Name="SpecialCard"), DataContract(IsReference=true)]
    public class SpecialCard : EntityObject
    {
        private long _Id;
        private string _CardNumber;
        private int _CardType;
        private int _KeyNumber;

        /// <summary>
        /// Not mapped to a column, since it has no EdmScalarProperty. When the current UI culture
        /// is fa-IR it returns the fa-IR text, otherwise English. CardType 1 gives the Vacation
        /// label, and any other value, such as 0 or 2, gives Mission.
        /// </summary>
        public string SpicialCardTyepInText
        {
            get
            {
                if (System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "fa-IR")
                {
                    return ((CardType == 1) ? "مرخصی" : "ماموریت");
                }
                return ((CardType == 1) ? "Vacation" : "Mission");
            }
        }

        public static SpecialCard CreateSpecialCard(long id, string cardNumber, int cardType, int keyNumber)
        {
            return new SpecialCard
            {
                Id = id,
                CardNumber = cardNumber,
                CardType = cardType,
                KeyNumber = keyNumber,
            };
        }


        [EdmScalarProperty(EntityKeyProperty = true, IsNullable = false), DataMember]
        public long Id
        {
            get
            {
                return this._Id;
            }
            set
            {
                // Notification is skipped when the key is unchanged. Changing the key of an entity
                // already tracked as Unchanged or Modified makes the context throw, so set Id
                // before attaching.
                if (this._Id != value)
                {
                    this.ReportPropertyChanging("Id");
                    this._Id = StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("Id");
                }
            }
        }

        [DataMember, EdmScalarProperty(EntityKeyProperty = false, IsNullable = false)]
        public string CardNumber
        {
            get
            {
                return this._CardNumber;
            }
            set
            {
                this.ReportPropertyChanging("CardNumber");
                // SetValidValue with false throws ConstraintException on null, matching IsNullable
                // = false. A null card number therefore fails at assignment, including when it
                // comes through CreateSpecialCard.
                this._CardNumber = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("CardNumber");
            }
        }

        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = false), DataMember]
        public int CardType
        {
            get
            {
                return this._CardType;
            }
            set
            {
                this.ReportPropertyChanging("CardType");
                this._CardType = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("CardType");
            }
        }

        [DataMember, EdmScalarProperty(EntityKeyProperty = false, IsNullable = false)]
        public int KeyNumber
        {
            get
            {
                return this._KeyNumber;
            }
            set
            {
                this.ReportPropertyChanging("KeyNumber");
                this._KeyNumber = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("KeyNumber");
            }
        }
    }
}
