/*
 * Carries shift assignments, trip rules, trip registrations, destinations and cities between this
 * client and the attendance service as data-contract classes derived from Entity. Each private
 * field is exposed through a DataMember property, so DataContractSerializer reads and writes the
 * properties and runs these setters while it fills an object. Every setter stores a value and
 * calls RaisePropertyChanged only when the new value differs from the stored one. Several types
 * point at each other in both directions, and IsReference=true lets the serializer write a shared
 * or looping object once and refer back to it. Each object link sits beside a separate id
 * property, and no code here keeps the two in step.
 */
namespace JalneTra.PrivalinTimeAttendanceServiceReference {
    /// <summary>
    /// a WorkgroupWorkDayShift
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(Name="WorkgroupWorkDayShift", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem", IsReference=true)]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public class WorkgroupWorkDayShift : Entity {

          /// <summary>
          /// A WorkgroupWorkDayShift joins one WorkDayShift to one WorkgroupWorkDaySupershift and
          /// adds an int Offset. OptionalField only affects binary or SOAP formatting of this
          /// Serializable class: a stream without the field is accepted and the field keeps its
          /// default, 0 here. DataContractSerializer ignores this attribute and uses the DataMember
          /// properties below instead.
          /// </summary>
          [global::System.Runtime.Serialization.OptionalFieldAttribute()]
          private int OffsetField;
          /// <summary>
          /// The shift is held twice, as this object reference and as WorkDayShiftId below.
          /// Assigning one never touches the other, so code that swaps the shift must set both if
          /// they are to match.
          /// </summary>
          [global::System.Runtime.Serialization.OptionalFieldAttribute()]
          private JalneTra.PrivalinTimeAttendanceServiceReference.WorkDayShift WorkDayShiftField;
          [global::System.Runtime.Serialization.OptionalFieldAttribute()]
          private long WorkDayShiftIdField;
          /// <summary>
          /// Back link to the parent supershift, whose WorkgroupWorkDayShifts array may list this
          /// same object. That makes the object graph a loop, and both classes declare
          /// IsReference=true so the serializer writes the loop as a reference instead of recursing
          /// into it.
          /// </summary>
          [global::System.Runtime.Serialization.OptionalFieldAttribute()]
          private JalneTra.PrivalinTimeAttendanceServiceReference.WorkgroupWorkDaySupershift WorkgroupWorkDaySupershiftField;
          [global::System.Runtime.Serialization.OptionalFieldAttribute()]
          private long WorkgroupWorkDaySupershiftIdField;

          /// <summary>
          /// Gets or sets a Offset
          /// </summary>
          [global::System.Runtime.Serialization.DataMemberAttribute()]
          public int Offset {
              get {
                  return this.OffsetField;
              }
              set {
                  // Value types compare with Equals, so storing 3 over 3 skips both the write and
                  // the notice. Only a real change, such as 3 to 4, reaches RaisePropertyChanged.
                  if ((this.OffsetField.Equals(value) != true)) {
                      this.OffsetField = value;
                      // The literal must match the property name exactly, because it is the only
                      // thing tying the notice to this property. A rename that misses this string
                      // would report a name the class no longer has.
                      this.RaisePropertyChanged("Offset");
                  }
              }
          }

          /// <summary>
          /// Gets or sets a WorkDayShift
          /// </summary>
          [global::System.Runtime.Serialization.DataMemberAttribute()]
          public JalneTra.PrivalinTimeAttendanceServiceReference.WorkDayShift WorkDayShift {
              get {
                  return this.WorkDayShiftField;
              }
              set {
                  // Reference types compare by identity here. A different WorkDayShift instance
                  // with the same contents still counts as a change and raises a notice, while
                  // editing members of the current instance raises nothing from this setter.
                  if ((object.ReferenceEquals(this.WorkDayShiftField, value) != true)) {
                      this.WorkDayShiftField = value;
                      this.RaisePropertyChanged("WorkDayShift");
                  }
              }
          }

          /// <summary>
          /// Gets or sets a WorkDayShiftId
          /// </summary>
          [global::System.Runtime.Serialization.DataMemberAttribute()]
          public long WorkDayShiftId {
              get {
                  return this.WorkDayShiftIdField;
              }
              set {
                  // WorkDayShiftId is a plain long, so an incoming message without it leaves 0.
                  // Setting 0 on a fresh object is therefore no change and raises no notice.
                  if ((this.WorkDayShiftIdField.Equals(value) != true)) {
                      this.WorkDayShiftIdField = value;
                      this.RaisePropertyChanged("WorkDayShiftId");
                  }
              }
          }

          /// <summary>
          /// Gets or sets a WorkgroupWorkDaySupershift
          /// </summary>
          [global::System.Runtime.Serialization.DataMemberAttribute()]
          public JalneTra.PrivalinTimeAttendanceServiceReference.WorkgroupWorkDaySupershift WorkgroupWorkDaySupershift {
              get {
                  return this.WorkgroupWorkDaySupershiftField;
              }
              set {
                  // Replacing the parent here does not add this shift to the new parent's
                  // WorkgroupWorkDayShifts or remove it from the old one's array; both sides must
                  // be updated separately.
                  if ((object.ReferenceEquals(this.WorkgroupWorkDaySupershiftField, value) != true)) {
                      this.WorkgroupWorkDaySupershiftField = value;
                      this.RaisePropertyChanged("WorkgroupWorkDaySupershift");
                  }
              }
          }

          /// <summary>
          /// Gets or sets a WorkgroupWorkDaySupershiftId
          /// </summary>
          [global::System.Runtime.Serialization.DataMemberAttribute()]
          public long WorkgroupWorkDaySupershiftId {
              get {
                  return this.WorkgroupWorkDaySupershiftIdField;
              }
              set {
                  // Like WorkDayShiftId, this id is never derived from the
                  // WorkgroupWorkDaySupershift reference; a mismatch between the two is stored as
                  // given.
                  if ((this.WorkgroupWorkDaySupershiftIdField.Equals(value) != true)) {
                      this.WorkgroupWorkDaySupershiftIdField = value;
                      this.RaisePropertyChanged("WorkgroupWorkDaySupershiftId");
                  }
              }
          }
    }
    
    /// <summary>
    /// a WorkgroupWorkDaySupershift
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(Name="WorkgroupWorkDaySupershift", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem", IsReference=true)]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public class WorkgroupWorkDaySupershift : Entity {

          /// <summary>
          /// A WorkgroupWorkDaySupershift ties one SuperShift to one Workgroup with its own Offset
          /// and holds the WorkgroupWorkDayShift entries that point back to it. It is the parent
          /// side of the link declared on WorkgroupWorkDayShift, and each reference again has a
          /// separate long id beside it.
          /// </summary>
          [global::System.Runtime.Serialization.OptionalFieldAttribute()]
          private int OffsetField;
          [global::System.Runtime.Serialization.OptionalFieldAttribute()]
          private JalneTra.PrivalinTimeAttendanceServiceReference.SuperShift SuperShiftField;
          [global::System.Runtime.Serialization.OptionalFieldAttribute()]
          private long SuperShiftIdField;
          [global::System.Runtime.Serialization.OptionalFieldAttribute()]
          private JalneTra.PrivalinTimeAttendanceServiceReference.Workgroup WorkgroupField;
          [global::System.Runtime.Serialization.OptionalFieldAttribute()]
          private long WorkgroupIdField;
          /// <summary>
          /// The array is swapped whole through its setter. Writing into a slot of the array
          /// returned by the getter changes the shared contents without any notice, because no
          /// setter runs.
          /// </summary>
          [global::System.Runtime.Serialization.OptionalFieldAttribute()]
          private JalneTra.PrivalinTimeAttendanceServiceReference.WorkgroupWorkDayShift[] WorkgroupWorkDayShiftsField;

          /// <summary>
          /// Gets or sets a Offset
          /// </summary>
          [global::System.Runtime.Serialization.DataMemberAttribute()]
          public int Offset {
              get {
                  return this.OffsetField;
              }
              set {
                  // This Offset is stored apart from each child's WorkgroupWorkDayShift.Offset; no
                  // code here adds, compares or checks the two values.
                  if ((this.OffsetField.Equals(value) != true)) {
                      this.OffsetField = value;
                      this.RaisePropertyChanged("Offset");
                  }
              }
          }

          /// <summary>
          /// Gets or sets a SuperShift
          /// </summary>
          [global::System.Runtime.Serialization.DataMemberAttribute()]
          public JalneTra.PrivalinTimeAttendanceServiceReference.SuperShift SuperShift {
              get {
                  return this.SuperShiftField;
              }
              set {
                  // Assigning null over a set SuperShift is a change and raises a notice; null
                  // over null is no change, since ReferenceEquals(null, null) is true.
                  if ((object.ReferenceEquals(this.SuperShiftField, value) != true)) {
                      this.SuperShiftField = value;
                      this.RaisePropertyChanged("SuperShift");
                  }
              }
          }

          /// <summary>
          /// Gets or sets a SuperShiftId
          /// </summary>
          [global::System.Runtime.Serialization.DataMemberAttribute()]
          public long SuperShiftId {
              get {
                  return this.SuperShiftIdField;
              }
              set {
                  // SuperShiftId stays whatever was last set, even after SuperShift is replaced or
                  // cleared.
                  if ((this.SuperShiftIdField.Equals(value) != true)) {
                      this.SuperShiftIdField = value;
                      this.RaisePropertyChanged("SuperShiftId");
                  }
              }
          }

          /// <summary>
          /// Gets or sets a Workgroup
          /// </summary>
          [global::System.Runtime.Serialization.DataMemberAttribute()]
          public JalneTra.PrivalinTimeAttendanceServiceReference.Workgroup Workgroup {
              get {
                  return this.WorkgroupField;
              }
              set {
                  // Identity check: the same Workgroup instance set twice is ignored, while an
                  // equal copy sent in a later message counts as new and raises a notice.
                  if ((object.ReferenceEquals(this.WorkgroupField, value) != true)) {
                      this.WorkgroupField = value;
                      this.RaisePropertyChanged("Workgroup");
                  }
              }
          }

          /// <summary>
          /// Gets or sets a WorkgroupId
          /// </summary>
          [global::System.Runtime.Serialization.DataMemberAttribute()]
          public long WorkgroupId {
              get {
                  return this.WorkgroupIdField;
              }
              set {
                  // WorkgroupId is a non-nullable long here, so "no workgroup" can only show as 0.
                  // MissionGroupPeriodRule keeps its WorkgroupId nullable instead.
                  if ((this.WorkgroupIdField.Equals(value) != true)) {
                      this.WorkgroupIdField = value;
                      this.RaisePropertyChanged("WorkgroupId");
                  }
              }
          }

          /// <summary>
          /// Gets or sets a WorkgroupWorkDayShifts
          /// </summary>
          [global::System.Runtime.Serialization.DataMemberAttribute()]
          public JalneTra.PrivalinTimeAttendanceServiceReference.WorkgroupWorkDayShift[] WorkgroupWorkDayShifts {
              get {
                  return this.WorkgroupWorkDayShiftsField;
              }
              set {
                  // A new array always raises a notice, even with the same items or when an empty
                  // array replaces null, because the check is by reference. This setter does not
                  // set each item's WorkgroupWorkDaySupershift back to this object.
                  if ((object.ReferenceEquals(this.WorkgroupWorkDayShiftsField, value) != true)) {
                      this.WorkgroupWorkDayShiftsField = value;
                      this.RaisePropertyChanged("WorkgroupWorkDayShifts");
                  }
              }
          }
    }

    /// <summary>
    /// a MissionGroupPeriodRule
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(Name="MissionGroupPeriodRule", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem", IsReference=true)]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public class MissionGroupPeriodRule : Entity {

          /// <summary>
          /// A MissionGroupPeriodRule holds settings tied to a Mission and optionally to a Period
          /// and a Workgroup. Flags, methods, Min and Max counts and work factors come in pairs,
          /// one for adaptive and one for official holidays between missions, plus rounding values.
          /// Every setter accepts any value: no check here keeps a Min at or below its Max or ties
          /// a Calc flag to the values it governs.
          /// </summary>
          [global::System.Runtime.Serialization.OptionalFieldAttribute()]
          private float AdaptiveHolidaysBetweenMissionWorkFactorField;
          /// <summary>
          /// A Nullable&lt;bool&gt; has three states, so null is kept apart from false. Setting
          /// false over null counts as a change and raises a notice.
          /// </summary>
          [global::System.Runtime.Serialization.OptionalFieldAttribute()]
          private System.Nullable<bool> CalcAdaptiveHolidaysBetweenMissionField;
          /// <summary>
          /// A null MethodHolidaysType means no method is set. Nullable.Equals makes null over null
          /// a no-op and any enum value over null a change.
          /// </summary>
          [global::System.Runtime.Serialization.OptionalFieldAttribute()]
          private System.Nullable<JalneTra.PrivalinTimeAttendanceServiceReference.MethodHolidaysType> CalcMethodAdaptiveHolidaysBetweenMissionField;
          [global::System.Runtime.Serialization.OptionalFieldAttribute()]
          private System.Nullable<JalneTra.PrivalinTimeAttendanceServiceReference.MethodHolidaysType> CalcMethodOfficialHolidaysBetweenMissionField;
          [global::System.Runtime.Serialization.OptionalFieldAttribute()]
          private System.Nullable<bool> CalcOfficialHolidaysBetweenMissionField;
          /// <summary>
          /// Max and Min counts are nullable ints, so an unset limit travels as null rather than 0.
          /// Nothing here compares MaxAdaptiveHolidaysBetweenMission with
          /// MinAdaptiveHolidaysBetweenMission.
          /// </summary>
          [global::System.Runtime.Serialization.OptionalFieldAttribute()]
          private System.Nullable<int> MaxAdaptiveHolidaysBetweenMissionField;
          [global::System.Runtime.Serialization.OptionalFieldAttribute()]
          private System.Nullable<int> MaxOfficialHolidaysBetweenMissionField;
          [global::System.Runtime.Serialization.OptionalFieldAttribute()]
          private System.Nullable<int> MinAdaptiveHolidaysBetweenMissionField;
          [global::System.Runtime.Serialization.OptionalFieldAttribute()]
          private System.Nullable<int> MinOfficialHolidaysBetweenMissionField;
          [global::System.Runtime.Serialization.OptionalFieldAttribute()]
          private JalneTra.PrivalinTimeAttendanceServiceReference.Mission MissionField;
          /// <summary>
          /// The three Mission* flags are plain bools, so a message without them leaves false and
          /// cannot express "unset" as the nullable flags above can.
          /// </summary>
          [global::System.Runtime.Serialization.OptionalFieldAttribute()]
          private bool MissionActivationField;
          [global::System.Runtime.Serialization.OptionalFieldAttribute()]
          private bool MissionDeletionField;
          [global::System.Runtime.Serialization.OptionalFieldAttribute()]
          private bool MissionDetailRequirementField;
          /// <summary>
          /// MissionId is a required long, while PeriodId and WorkgroupId below are nullable. A
          /// rule may therefore omit a period or workgroup, but always carries some mission number,
          /// 0 if never set.
          /// </summary>
          [global::System.Runtime.Serialization.OptionalFieldAttribute()]
          private long MissionIdField;
          /// <summary>
          /// NeedRounding, RoundLimitation and RoundValue are stored independently. Turning
          /// NeedRounding off leaves both round values as they were.
          /// </summary>
          [global::System.Runtime.Serialization.OptionalFieldAttribute()]
          private System.Nullable<bool> NeedRoundingField;
          /// <summary>
          /// Work factors are floats with no range check, so negative or zero factors are stored as
          /// given.
          /// </summary>
          [global::System.Runtime.Serialization.OptionalFieldAttribute()]
          private float OfficialHolidaysBetweenMissionWorkFactorField;
          [global::System.Runtime.Serialization.OptionalFieldAttribute()]
          private JalneTra.PrivalinTimeAttendanceServiceReference.Period PeriodField;
          [global::System.Runtime.Serialization.OptionalFieldAttribute()]
          private System.Nullable<long> PeriodIdField;
          [global::System.Runtime.Serialization.OptionalFieldAttribute()]
          private bool PresencePriorityField;
          [global::System.Runtime.Serialization.OptionalFieldAttribute()]
          private System.Nullable<long> RoundLimitationField;
          [global::System.Runtime.Serialization.OptionalFieldAttribute()]
          private System.Nullable<long> RoundValueField;
          [global::System.Runtime.Serialization.OptionalFieldAttribute()]
          private JalneTra.PrivalinTimeAttendanceServiceReference.Workgroup WorkgroupField;
          [global::System.Runtime.Serialization.OptionalFieldAttribute()]
          private System.Nullable<long> WorkgroupIdField;

          /// <summary>
          /// Gets or sets a AdaptiveHolidaysBetweenMissionWorkFactor
          /// </summary>
          [global::System.Runtime.Serialization.DataMemberAttribute()]
          public float AdaptiveHolidaysBetweenMissionWorkFactor {
              get {
                  return this.AdaptiveHolidaysBetweenMissionWorkFactorField;
              }
              set {
                  // float.Equals treats NaN as equal to NaN, so NaN over NaN raises nothing. It
                  // also treats -0.0f as equal to 0.0f, so setting -0.0f over 0.0f keeps the
                  // stored +0.0f and sends no notice.
                  if ((this.AdaptiveHolidaysBetweenMissionWorkFactorField.Equals(value) != true)) {
                      this.AdaptiveHolidaysBetweenMissionWorkFactorField = value;
                      this.RaisePropertyChanged("AdaptiveHolidaysBetweenMissionWorkFactor");
                  }
              }
          }

          /// <summary>
          /// Gets or sets a CalcAdaptiveHolidaysBetweenMission
          /// </summary>
          [global::System.Runtime.Serialization.DataMemberAttribute()]
          public System.Nullable<bool> CalcAdaptiveHolidaysBetweenMission {
              get {
                  return this.CalcAdaptiveHolidaysBetweenMissionField;
              }
              set {
                  // Nullable<bool>.Equals: true over true does nothing, and null over true is a
                  // change, so clearing the flag raises a notice.
                  if ((this.CalcAdaptiveHolidaysBetweenMissionField.Equals(value) != true)) {
                      this.CalcAdaptiveHolidaysBetweenMissionField = value;
                      this.RaisePropertyChanged("CalcAdaptiveHolidaysBetweenMission");
                  }
              }
          }

          /// <summary>
          /// Gets or sets a CalcMethodAdaptiveHolidaysBetweenMission
          /// </summary>
          [global::System.Runtime.Serialization.DataMemberAttribute()]
          public System.Nullable<JalneTra.PrivalinTimeAttendanceServiceReference.MethodHolidaysType> CalcMethodAdaptiveHolidaysBetweenMission {
              get {
                  return this.CalcMethodAdaptiveHolidaysBetweenMissionField;
              }
              set {
                  // Enum values compare by their underlying value through Nullable.Equals, so two
                  // MethodHolidaysType names with the same number would count as no change.
                  if ((this.CalcMethodAdaptiveHolidaysBetweenMissionField.Equals(value) != true)) {
                      this.CalcMethodAdaptiveHolidaysBetweenMissionField = value;
                      this.RaisePropertyChanged("CalcMethodAdaptiveHolidaysBetweenMission");
                  }
              }
          }

          /// <summary>
          /// Gets or sets a CalcMethodOfficialHolidaysBetweenMission
          /// </summary>
          [global::System.Runtime.Serialization.DataMemberAttribute()]
          public System.Nullable<JalneTra.PrivalinTimeAttendanceServiceReference.MethodHolidaysType> CalcMethodOfficialHolidaysBetweenMission {
              get {
                  return this.CalcMethodOfficialHolidaysBetweenMissionField;
              }
              set {
                  // The official-holiday method is kept apart from the adaptive one above; setting
                  // one never copies into or clears the other.
                  if ((this.CalcMethodOfficialHolidaysBetweenMissionField.Equals(value) != true)) {
                      this.CalcMethodOfficialHolidaysBetweenMissionField = value;
                      this.RaisePropertyChanged("CalcMethodOfficialHolidaysBetweenMission");
                  }
              }
          }

          /// <summary>
          /// Gets or sets a CalcOfficialHolidaysBetweenMission
          /// </summary>
          [global::System.Runtime.Serialization.DataMemberAttribute()]
          public System.Nullable<bool> CalcOfficialHolidaysBetweenMission {
              get {
                  return this.CalcOfficialHolidaysBetweenMissionField;
              }
              set {
                  if ((this.CalcOfficialHolidaysBetweenMissionField.Equals(value) != true)) {
                      this.CalcOfficialHolidaysBetweenMissionField = value;
                      this.RaisePropertyChanged("CalcOfficialHolidaysBetweenMission");
                  }
              }
          }

          /// <summary>
          /// Gets or sets a MaxAdaptiveHolidaysBetweenMission
          /// </summary>
          [global::System.Runtime.Serialization.DataMemberAttribute()]
          public System.Nullable<int> MaxAdaptiveHolidaysBetweenMission {
              get {
                  return this.MaxAdaptiveHolidaysBetweenMissionField;
              }
              set {
                  // Setting 0 over null raises a notice, because Nullable<int>.Equals treats null
                  // and 0 as different. Setting null again afterwards raises a second one.
                  if ((this.MaxAdaptiveHolidaysBetweenMissionField.Equals(value) != true)) {
                      this.MaxAdaptiveHolidaysBetweenMissionField = value;
                      this.RaisePropertyChanged("MaxAdaptiveHolidaysBetweenMission");
                  }
              }
          }

          /// <summary>
          /// Gets or sets a MaxOfficialHolidaysBetweenMission
          /// </summary>
          [global::System.Runtime.Serialization.DataMemberAttribute()]
          public System.Nullable<int> MaxOfficialHolidaysBetweenMission {
              get {
                  return this.MaxOfficialHolidaysBetweenMissionField;
              }
              set {
                  // No Max here is checked against its Min; a Max of 2 with a Min of 5 is stored
                  // as given.
                  if ((this.MaxOfficialHolidaysBetweenMissionField.Equals(value) != true)) {
                      this.MaxOfficialHolidaysBetweenMissionField = value;
                      this.RaisePropertyChanged("MaxOfficialHolidaysBetweenMission");
                  }
              }
          }

          /// <summary>
          /// Gets or sets a MinAdaptiveHolidaysBetweenMission
          /// </summary>
          [global::System.Runtime.Serialization.DataMemberAttribute()]
          public System.Nullable<int> MinAdaptiveHolidaysBetweenMission {
              get {
                  return this.MinAdaptiveHolidaysBetweenMissionField;
              }
              set {
                  if ((this.MinAdaptiveHolidaysBetweenMissionField.Equals(value) != true)) {
                      this.MinAdaptiveHolidaysBetweenMissionField = value;
                      this.RaisePropertyChanged("MinAdaptiveHolidaysBetweenMission");
                  }
              }
          }

          /// <summary>
          /// Gets or sets a MinOfficialHolidaysBetweenMission
          /// </summary>
          [global::System.Runtime.Serialization.DataMemberAttribute()]
          public System.Nullable<int> MinOfficialHolidaysBetweenMission {
              get {
                  return this.MinOfficialHolidaysBetweenMissionField;
              }
              set {
                  if ((this.MinOfficialHolidaysBetweenMissionField.Equals(value) != true)) {
                      this.MinOfficialHolidaysBetweenMissionField = value;
                      this.RaisePropertyChanged("MinOfficialHolidaysBetweenMission");
                  }
              }
          }

          /// <summary>
          /// Gets or sets a Mission
          /// </summary>
          [global::System.Runtime.Serialization.DataMemberAttribute()]
          public JalneTra.PrivalinTimeAttendanceServiceReference.Mission Mission {
              get {
                  return this.MissionField;
              }
              set {
                  // Assigning Mission leaves MissionId unchanged, and the reverse holds too, so
                  // the two can disagree after a partial update.
                  if ((object.ReferenceEquals(this.MissionField, value) != true)) {
                      this.MissionField = value;
                      this.RaisePropertyChanged("Mission");
                  }
              }
          }

          /// <summary>
          /// Gets or sets a MissionActivation
          /// </summary>
          [global::System.Runtime.Serialization.DataMemberAttribute()]
          public bool MissionActivation {
              get {
                  return this.MissionActivationField;
              }
              set {
                  // A bool flag notifies only when it flips, false to true or true to false.
                  if ((this.MissionActivationField.Equals(value) != true)) {
                      this.MissionActivationField = value;
                      this.RaisePropertyChanged("MissionActivation");
                  }
              }
          }

          /// <summary>
          /// Gets or sets a MissionDeletion
          /// </summary>
          [global::System.Runtime.Serialization.DataMemberAttribute()]
          public bool MissionDeletion {
              get {
                  return this.MissionDeletionField;
              }
              set {
                  // MissionDeletion, like the other flags, changes nothing else on the rule; it is
                  // only stored and reported.
                  if ((this.MissionDeletionField.Equals(value) != true)) {
                      this.MissionDeletionField = value;
                      this.RaisePropertyChanged("MissionDeletion");
                  }
              }
          }

          /// <summary>
          /// Gets or sets a MissionDetailRequirement
          /// </summary>
          [global::System.Runtime.Serialization.DataMemberAttribute()]
          public bool MissionDetailRequirement {
              get {
                  return this.MissionDetailRequirementField;
              }
              set {
                  if ((this.MissionDetailRequirementField.Equals(value) != true)) {
                      this.MissionDetailRequirementField = value;
                      this.RaisePropertyChanged("MissionDetailRequirement");
                  }
              }
          }

          /// <summary>
          /// Gets or sets a MissionId
          /// </summary>
          [global::System.Runtime.Serialization.DataMemberAttribute()]
          public long MissionId {
              get {
                  return this.MissionIdField;
              }
              set {
                  // A plain long, so an incoming message without MissionId leaves 0, and setting 0
                  // on a fresh rule raises no notice.
                  if ((this.MissionIdField.Equals(value) != true)) {
                      this.MissionIdField = value;
                      this.RaisePropertyChanged("MissionId");
                  }
              }
          }

          /// <summary>
          /// Gets or sets a NeedRounding
          /// </summary>
          [global::System.Runtime.Serialization.DataMemberAttribute()]
          public System.Nullable<bool> NeedRounding {
              get {
                  return this.NeedRoundingField;
              }
              set {
                  // Three-state flag: null, false and true each count as distinct values for the
                  // change check.
                  if ((this.NeedRoundingField.Equals(value) != true)) {
                      this.NeedRoundingField = value;
                      this.RaisePropertyChanged("NeedRounding");
                  }
              }
          }

          /// <summary>
          /// Gets or sets a OfficialHolidaysBetweenMissionWorkFactor
          /// </summary>
          [global::System.Runtime.Serialization.DataMemberAttribute()]
          public float OfficialHolidaysBetweenMissionWorkFactor {
              get {
                  return this.OfficialHolidaysBetweenMissionWorkFactorField;
              }
              set {
                  if ((this.OfficialHolidaysBetweenMissionWorkFactorField.Equals(value) != true)) {
                      this.OfficialHolidaysBetweenMissionWorkFactorField = value;
                      this.RaisePropertyChanged("OfficialHolidaysBetweenMissionWorkFactor");
                  }
              }
          }

          /// <summary>
          /// Gets or sets a Period
          /// </summary>
          [global::System.Runtime.Serialization.DataMemberAttribute()]
          public JalneTra.PrivalinTimeAttendanceServiceReference.Period Period {
              get {
                  return this.PeriodField;
              }
              set {
                  // Period and PeriodId are separate; setting Period to null does not reset
                  // PeriodId to null.
                  if ((object.ReferenceEquals(this.PeriodField, value) != true)) {
                      this.PeriodField = value;
                      this.RaisePropertyChanged("Period");
                  }
              }
          }

          /// <summary>
          /// Gets or sets a PeriodId
          /// </summary>
          [global::System.Runtime.Serialization.DataMemberAttribute()]
          public System.Nullable<long> PeriodId {
              get {
                  return this.PeriodIdField;
              }
              set {
                  // A nullable id lets a rule carry no period at all; null and 0 are different
                  // values here and switching between them raises a notice.
                  if ((this.PeriodIdField.Equals(value) != true)) {
                      this.PeriodIdField = value;
                      this.RaisePropertyChanged("PeriodId");
                  }
              }
          }

          /// <summary>
          /// Gets or sets a PresencePriority
          /// </summary>
          [global::System.Runtime.Serialization.DataMemberAttribute()]
          public bool PresencePriority {
              get {
                  return this.PresencePriorityField;
              }
              set {
                  if ((this.PresencePriorityField.Equals(value) != true)) {
                      this.PresencePriorityField = value;
                      this.RaisePropertyChanged("PresencePriority");
                  }
              }
          }

          /// <summary>
          /// Gets or sets a RoundLimitation
          /// </summary>
          [global::System.Runtime.Serialization.DataMemberAttribute()]
          public System.Nullable<long> RoundLimitation {
              get {
                  return this.RoundLimitationField;
              }
              set {
                  // RoundLimitation and RoundValue are nullable longs with no range or sign check;
                  // their meaning comes from the code that reads them.
                  if ((this.RoundLimitationField.Equals(value) != true)) {
                      this.RoundLimitationField = value;
                      this.RaisePropertyChanged("RoundLimitation");
                  }
              }
          }

          /// <summary>
          /// Gets or sets a RoundValue
          /// </summary>
          [global::System.Runtime.Serialization.DataMemberAttribute()]
          public System.Nullable<long> RoundValue {
              get {
                  return this.RoundValueField;
              }
              set {
                  if ((this.RoundValueField.Equals(value) != true)) {
                      this.RoundValueField = value;
                      this.RaisePropertyChanged("RoundValue");
                  }
              }
          }

          /// <summary>
          /// Gets or sets a Workgroup
          /// </summary>
          [global::System.Runtime.Serialization.DataMemberAttribute()]
          public JalneTra.PrivalinTimeAttendanceServiceReference.Workgroup Workgroup {
              get {
                  return this.WorkgroupField;
              }
              set {
                  // Identity check against the current Workgroup; replacing it does not touch
                  // WorkgroupId.
                  if ((object.ReferenceEquals(this.WorkgroupField, value) != true)) {
                      this.WorkgroupField = value;
                      this.RaisePropertyChanged("Workgroup");
                  }
              }
          }

          /// <summary>
          /// Gets or sets a WorkgroupId
          /// </summary>
          [global::System.Runtime.Serialization.DataMemberAttribute()]
          public System.Nullable<long> WorkgroupId {
              get {
                  return this.WorkgroupIdField;
              }
              set {
                  // Nullable here, unlike WorkgroupWorkDaySupershift.WorkgroupId, so a rule may
                  // have no workgroup and say so with null.
                  if ((this.WorkgroupIdField.Equals(value) != true)) {
                      this.WorkgroupIdField = value;
                      this.RaisePropertyChanged("WorkgroupId");
                  }
              }
          }
    }

    /// <summary>
    /// a MissionRegistration
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(Name="MissionRegistration", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem", IsReference=true)]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public class MissionRegistration : Entity {

          /// <summary>
          /// A MissionRegistration records one trip for a BusinessPartnerId: overall begin and end,
          /// request date, the Mission and MissionLocation with their ids, and the
          /// MissionRegistrationDetail spans that point back to it. Both ends of the span are
          /// stored independently, so nothing here keeps BeginDateTime before EndDateTime or the
          /// detail spans inside that range.
          /// </summary>
          [global::System.Runtime.Serialization.OptionalFieldAttribute()]
          private System.DateTime BeginDateTimeField;
          [global::System.Runtime.Serialization.OptionalFieldAttribute()]
          private long BusinessPartnerIdField;
          /// <summary>
          /// EmployeeFullName is stored apart from BusinessPartnerId; changing one leaves the other
          /// as it was.
          /// </summary>
          [global::System.Runtime.Serialization.OptionalFieldAttribute()]
          private string EmployeeFullNameField;
          [global::System.Runtime.Serialization.OptionalFieldAttribute()]
          private System.DateTime EndDateTimeField;
          [global::System.Runtime.Serialization.OptionalFieldAttribute()]
          private JalneTra.PrivalinTimeAttendanceServiceReference.Mission MissionField;
          [global::System.Runtime.Serialization.OptionalFieldAttribute()]
          private long MissionIdField;
          [global::System.Runtime.Serialization.OptionalFieldAttribute()]
          private JalneTra.PrivalinTimeAttendanceServiceReference.MissionLocation MissionLocationField;
          [global::System.Runtime.Serialization.OptionalFieldAttribute()]
          private long MissionLocationIdField;
          /// <summary>
          /// Child spans whose MissionRegistration property may point back here, forming a loop
          /// that IsReference=true lets the serializer write once.
          /// </summary>
          [global::System.Runtime.Serialization.OptionalFieldAttribute()]
          private JalneTra.PrivalinTimeAttendanceServiceReference.MissionRegistrationDetail[] MissionRegistrationDetailsField;
          [global::System.Runtime.Serialization.OptionalFieldAttribute()]
          private long PaperNoField;
          [global::System.Runtime.Serialization.OptionalFieldAttribute()]
          private int PlusValueField;
          [global::System.Runtime.Serialization.OptionalFieldAttribute()]
          private System.DateTime RequestDateField;

          /// <summary>
          /// Gets or sets a BeginDateTime
          /// </summary>
          [global::System.Runtime.Serialization.DataMemberAttribute()]
          public System.DateTime BeginDateTime {
              get {
                  return this.BeginDateTimeField;
              }
              set {
                  // DateTime.Equals compares ticks only and ignores Kind. Setting 08:00 Utc over
                  // 08:00 Local with the same ticks is no change, so the stored value keeps its
                  // Local kind and no notice is raised.
                  if ((this.BeginDateTimeField.Equals(value) != true)) {
                      this.BeginDateTimeField = value;
                      this.RaisePropertyChanged("BeginDateTime");
                  }
              }
          }

          /// <summary>
          /// Gets or sets a BusinessPartnerId
          /// </summary>
          [global::System.Runtime.Serialization.DataMemberAttribute()]
          public long BusinessPartnerId {
              get {
                  return this.BusinessPartnerIdField;
              }
              set {
                  // A plain long that stays 0 when a message omits it.
                  if ((this.BusinessPartnerIdField.Equals(value) != true)) {
                      this.BusinessPartnerIdField = value;
                      this.RaisePropertyChanged("BusinessPartnerId");
                  }
              }
          }

          /// <summary>
          /// Gets or sets a EmployeeFullName
          /// </summary>
          [global::System.Runtime.Serialization.DataMemberAttribute()]
          public string EmployeeFullName {
              get {
                  return this.EmployeeFullNameField;
              }
              set {
                  // Strings compare by reference here, not by text. A different string instance
                  // with the same characters, such as one built at run time, is stored and raises
                  // a notice, while null over null does nothing.
                  if ((object.ReferenceEquals(this.EmployeeFullNameField, value) != true)) {
                      this.EmployeeFullNameField = value;
                      this.RaisePropertyChanged("EmployeeFullName");
                  }
              }
          }

          /// <summary>
          /// Gets or sets a EndDateTime
          /// </summary>
          [global::System.Runtime.Serialization.DataMemberAttribute()]
          public System.DateTime EndDateTime {
              get {
                  return this.EndDateTimeField;
              }
              set {
                  // Same tick-only comparison as BeginDateTime. No check relates this value to
                  // BeginDateTime, so an end before the begin is stored as given.
                  if ((this.EndDateTimeField.Equals(value) != true)) {
                      this.EndDateTimeField = value;
                      this.RaisePropertyChanged("EndDateTime");
                  }
              }
          }

          /// <summary>
          /// Gets or sets a Mission
          /// </summary>
          [global::System.Runtime.Serialization.DataMemberAttribute()]
          public JalneTra.PrivalinTimeAttendanceServiceReference.Mission Mission {
              get {
                  return this.MissionField;
              }
              set {
                  // Replacing Mission keeps MissionId as it was; both must be set for them to
                  // match.
                  if ((object.ReferenceEquals(this.MissionField, value) != true)) {
                      this.MissionField = value;
                      this.RaisePropertyChanged("Mission");
                  }
              }
          }

          /// <summary>
          /// Gets or sets a MissionId
          /// </summary>
          [global::System.Runtime.Serialization.DataMemberAttribute()]
          public long MissionId {
              get {
                  return this.MissionIdField;
              }
              set {
                  if ((this.MissionIdField.Equals(value) != true)) {
                      this.MissionIdField = value;
                      this.RaisePropertyChanged("MissionId");
                  }
              }
          }

          /// <summary>
          /// Gets or sets a MissionLocation
          /// </summary>
          [global::System.Runtime.Serialization.DataMemberAttribute()]
          public JalneTra.PrivalinTimeAttendanceServiceReference.MissionLocation MissionLocation {
              get {
                  return this.MissionLocationField;
              }
              set {
                  // Part of a two-way link: MissionLocation.MissionRegistrations may list this
                  // registration. This setter does not add the registration to the new location's
                  // array or remove it from the old one.
                  if ((object.ReferenceEquals(this.MissionLocationField, value) != true)) {
                      this.MissionLocationField = value;
                      this.RaisePropertyChanged("MissionLocation");
                  }
              }
          }

          /// <summary>
          /// Gets or sets a MissionLocationId
          /// </summary>
          [global::System.Runtime.Serialization.DataMemberAttribute()]
          public long MissionLocationId {
              get {
                  return this.MissionLocationIdField;
              }
              set {
                  // MissionLocationId is a required long, so a registration always carries some
                  // location number, 0 when unset.
                  if ((this.MissionLocationIdField.Equals(value) != true)) {
                      this.MissionLocationIdField = value;
                      this.RaisePropertyChanged("MissionLocationId");
                  }
              }
          }

          /// <summary>
          /// Gets or sets a MissionRegistrationDetails
          /// </summary>
          [global::System.Runtime.Serialization.DataMemberAttribute()]
          public JalneTra.PrivalinTimeAttendanceServiceReference.MissionRegistrationDetail[] MissionRegistrationDetails {
              get {
                  return this.MissionRegistrationDetailsField;
              }
              set {
                  // Assigning an array raises a notice whenever it is a different instance.
                  // Editing items inside the current array raises nothing here.
                  if ((object.ReferenceEquals(this.MissionRegistrationDetailsField, value) != true)) {
                      this.MissionRegistrationDetailsField = value;
                      this.RaisePropertyChanged("MissionRegistrationDetails");
                  }
              }
          }

          /// <summary>
          /// Gets or sets a PaperNo
          /// </summary>
          [global::System.Runtime.Serialization.DataMemberAttribute()]
          public long PaperNo {
              get {
                  return this.PaperNoField;
              }
              set {
                  // PaperNo is a long with no format or uniqueness check in this class.
                  if ((this.PaperNoField.Equals(value) != true)) {
                      this.PaperNoField = value;
                      this.RaisePropertyChanged("PaperNo");
                  }
              }
          }

          /// <summary>
          /// Gets or sets a PlusValue
          /// </summary>
          [global::System.Runtime.Serialization.DataMemberAttribute()]
          public int PlusValue {
              get {
                  return this.PlusValueField;
              }
              set {
                  // PlusValue is a plain int stored as given, with no range check.
                  if ((this.PlusValueField.Equals(value) != true)) {
                      this.PlusValueField = value;
                      this.RaisePropertyChanged("PlusValue");
                  }
              }
          }

          /// <summary>
          /// Gets or sets a RequestDate
          /// </summary>
          [global::System.Runtime.Serialization.DataMemberAttribute()]
          public System.DateTime RequestDate {
              get {
                  return this.RequestDateField;
              }
              set {
                  // RequestDate is not nullable, so a message without it leaves DateTime.MinValue
                  // rather than an empty value.
                  if ((this.RequestDateField.Equals(value) != true)) {
                      this.RequestDateField = value;
                      this.RaisePropertyChanged("RequestDate");
                  }
              }
          }
    }

    /// <summary>
    /// a MissionLocation
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(Name="MissionLocation", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem", IsReference=true)]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public class MissionLocation : Entity {

          /// <summary>
          /// A MissionLocation describes a destination: its City and CityId, a MissionLocationType
          /// and its id, float Distance and Factor, an int TimeOffset, a Title, and the
          /// registrations that point to it. Each object link is again held apart from its id.
          /// </summary>
          [global::System.Runtime.Serialization.OptionalFieldAttribute()]
          private JalneTra.PrivalinTimeAttendanceServiceReference.City CityField;
          [global::System.Runtime.Serialization.OptionalFieldAttribute()]
          private long CityIdField;
          /// <summary>
          /// Distance and Factor are floats, so the float change rules apply: NaN over NaN and
          /// -0.0f over 0.0f both count as no change.
          /// </summary>
          [global::System.Runtime.Serialization.OptionalFieldAttribute()]
          private float DistanceField;
          [global::System.Runtime.Serialization.OptionalFieldAttribute()]
          private float FactorField;
          [global::System.Runtime.Serialization.OptionalFieldAttribute()]
          private JalneTra.PrivalinTimeAttendanceServiceReference.MissionLocationType MissionLocationTypeField;
          [global::System.Runtime.Serialization.OptionalFieldAttribute()]
          private long MissionLocationTypeIdField;
          /// <summary>
          /// Registrations that name this location; each one's MissionLocation may point back here,
          /// which IsReference=true lets the serializer write without endless recursion.
          /// </summary>
          [global::System.Runtime.Serialization.OptionalFieldAttribute()]
          private JalneTra.PrivalinTimeAttendanceServiceReference.MissionRegistration[] MissionRegistrationsField;
          [global::System.Runtime.Serialization.OptionalFieldAttribute()]
          private int TimeOffsetField;
          [global::System.Runtime.Serialization.OptionalFieldAttribute()]
          private string TitleField;

          /// <summary>
          /// Gets or sets a City
          /// </summary>
          [global::System.Runtime.Serialization.DataMemberAttribute()]
          public JalneTra.PrivalinTimeAttendanceServiceReference.City City {
              get {
                  return this.CityField;
              }
              set {
                  // Assigning City leaves CityId untouched; a new City object equal in content to
                  // the old one still raises a notice because the check is by identity.
                  if ((object.ReferenceEquals(this.CityField, value) != true)) {
                      this.CityField = value;
                      this.RaisePropertyChanged("City");
                  }
              }
          }

          /// <summary>
          /// Gets or sets a CityId
          /// </summary>
          [global::System.Runtime.Serialization.DataMemberAttribute()]
          public long CityId {
              get {
                  return this.CityIdField;
              }
              set {
                  // A required long, 0 when a message omits it.
                  if ((this.CityIdField.Equals(value) != true)) {
                      this.CityIdField = value;
                      this.RaisePropertyChanged("CityId");
                  }
              }
          }

          /// <summary>
          /// Gets or sets a Distance
          /// </summary>
          [global::System.Runtime.Serialization.DataMemberAttribute()]
          public float Distance {
              get {
                  return this.DistanceField;
              }
              set {
                  // No range check: a negative distance is stored and reported like any other
                  // value.
                  if ((this.DistanceField.Equals(value) != true)) {
                      this.DistanceField = value;
                      this.RaisePropertyChanged("Distance");
                  }
              }
          }

          /// <summary>
          /// Gets or sets a Factor
          /// </summary>
          [global::System.Runtime.Serialization.DataMemberAttribute()]
          public float Factor {
              get {
                  return this.FactorField;
              }
              set {
                  // Factor is stored as given; nothing here multiplies it with Distance or any
                  // other value.
                  if ((this.FactorField.Equals(value) != true)) {
                      this.FactorField = value;
                      this.RaisePropertyChanged("Factor");
                  }
              }
          }

          /// <summary>
          /// Gets or sets a MissionLocationType
          /// </summary>
          [global::System.Runtime.Serialization.DataMemberAttribute()]
          public JalneTra.PrivalinTimeAttendanceServiceReference.MissionLocationType MissionLocationType {
              get {
                  return this.MissionLocationTypeField;
              }
              set {
                  // This setter does not add the location to the new type's MissionLocations
                  // array, so the reverse link must be set separately.
                  if ((object.ReferenceEquals(this.MissionLocationTypeField, value) != true)) {
                      this.MissionLocationTypeField = value;
                      this.RaisePropertyChanged("MissionLocationType");
                  }
              }
          }

          /// <summary>
          /// Gets or sets a MissionLocationTypeId
          /// </summary>
          [global::System.Runtime.Serialization.DataMemberAttribute()]
          public long MissionLocationTypeId {
              get {
                  return this.MissionLocationTypeIdField;
              }
              set {
                  // MissionLocationTypeId is kept apart from MissionLocationType and is not filled
                  // from it.
                  if ((this.MissionLocationTypeIdField.Equals(value) != true)) {
                      this.MissionLocationTypeIdField = value;
                      this.RaisePropertyChanged("MissionLocationTypeId");
                  }
              }
          }

          /// <summary>
          /// Gets or sets a MissionRegistrations
          /// </summary>
          [global::System.Runtime.Serialization.DataMemberAttribute()]
          public JalneTra.PrivalinTimeAttendanceServiceReference.MissionRegistration[] MissionRegistrations {
              get {
                  return this.MissionRegistrationsField;
              }
              set {
                  // A different array instance always counts as a change, even if it holds the
                  // same registrations in the same order.
                  if ((object.ReferenceEquals(this.MissionRegistrationsField, value) != true)) {
                      this.MissionRegistrationsField = value;
                      this.RaisePropertyChanged("MissionRegistrations");
                  }
              }
          }

          /// <summary>
          /// Gets or sets a TimeOffset
          /// </summary>
          [global::System.Runtime.Serialization.DataMemberAttribute()]
          public int TimeOffset {
              get {
                  return this.TimeOffsetField;
              }
              set {
                  // TimeOffset is a plain int with no range or unit check here; it changes only
                  // when set to a different number.
                  if ((this.TimeOffsetField.Equals(value) != true)) {
                      this.TimeOffsetField = value;
                      this.RaisePropertyChanged("TimeOffset");
                  }
              }
          }

          /// <summary>
          /// Gets or sets a Title
          /// </summary>
          [global::System.Runtime.Serialization.DataMemberAttribute()]
          public string Title {
              get {
                  return this.TitleField;
              }
              set {
                  // Compared by reference like the other strings, so a new string with the same
                  // text still raises a notice.
                  if ((object.ReferenceEquals(this.TitleField, value) != true)) {
                      this.TitleField = value;
                      this.RaisePropertyChanged("Title");
                  }
              }
          }
    }

    /// <summary>
    /// a City
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(Name="City", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.Basic", IsReference=true)]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public class City : Entity {

          /// <summary>
          /// City is the only class here in a different data-contract namespace from the rest.
          /// DataContractSerializer matches a type by name and namespace together, so changing
          /// either string would break reading of City data from the service.
          /// </summary>
          [global::System.Runtime.Serialization.OptionalFieldAttribute()]
          private string CityNameField;

          /// <summary>
          /// Gets or sets a CityName
          /// </summary>
          [global::System.Runtime.Serialization.DataMemberAttribute()]
          public string CityName {
              get {
                  return this.CityNameField;
              }
              set {
                  // Setting null clears the name and raises a notice if a name was set; setting
                  // the same string instance again does nothing.
                  if ((object.ReferenceEquals(this.CityNameField, value) != true)) {
                      this.CityNameField = value;
                      this.RaisePropertyChanged("CityName");
                  }
              }
          }
    }

    /// <summary>
    /// a MissionLocationType
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(Name="MissionLocationType", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem", IsReference=true)]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public class MissionLocationType : Entity {

          /// <summary>
          /// A MissionLocationType groups MissionLocation objects under a Name; each location's
          /// MissionLocationType may point back here, making another loop that IsReference=true
          /// handles.
          /// </summary>
          [global::System.Runtime.Serialization.OptionalFieldAttribute()]
          private JalneTra.PrivalinTimeAttendanceServiceReference.MissionLocation[] MissionLocationsField;
          [global::System.Runtime.Serialization.OptionalFieldAttribute()]
          private string NameField;

          /// <summary>
          /// Gets or sets a MissionLocations
          /// </summary>
          [global::System.Runtime.Serialization.DataMemberAttribute()]
          public JalneTra.PrivalinTimeAttendanceServiceReference.MissionLocation[] MissionLocations {
              get {
                  return this.MissionLocationsField;
              }
              set {
                  // A new array always raises a notice. Item links back to this type are not set
                  // by this setter.
                  if ((object.ReferenceEquals(this.MissionLocationsField, value) != true)) {
                      this.MissionLocationsField = value;
                      this.RaisePropertyChanged("MissionLocations");
                  }
              }
          }

          /// <summary>
          /// Gets or sets a Name
          /// </summary>
          [global::System.Runtime.Serialization.DataMemberAttribute()]
          public string Name {
              get {
                  return this.NameField;
              }
              set {
                  // The name is stored as given, including null or an empty string.
                  if ((object.ReferenceEquals(this.NameField, value) != true)) {
                      this.NameField = value;
                      this.RaisePropertyChanged("Name");
                  }
              }
          }
    }

    /// <summary>
    /// a MissionRegistrationDetail
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(Name="MissionRegistrationDetail", Namespace="http://schemas.datacontract.org/2004/07/Privalin.Data.TimeAttendanceSystem", IsReference=true)]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public class MissionRegistrationDetail : Entity {

          /// <summary>
          /// A MissionRegistrationDetail is one begin/end span under a MissionRegistration. Its
          /// times are stored independently of the parent's, so nothing here forces a detail to
          /// fall inside the parent's BeginDateTime and EndDateTime.
          /// </summary>
          [global::System.Runtime.Serialization.OptionalFieldAttribute()]
          private System.DateTime BeginDateTimeField;
          [global::System.Runtime.Serialization.OptionalFieldAttribute()]
          private System.DateTime EndDateTimeField;
          [global::System.Runtime.Serialization.OptionalFieldAttribute()]
          private JalneTra.PrivalinTimeAttendanceServiceReference.MissionRegistration MissionRegistrationField;
          /// <summary>
          /// Nullable here, unlike the required ids elsewhere, so a detail can travel with no
          /// parent id while MissionRegistration is still set, or the reverse.
          /// </summary>
          [global::System.Runtime.Serialization.OptionalFieldAttribute()]
          private System.Nullable<long> MissionRegistrationIdField;

          /// <summary>
          /// Gets or sets a BeginDateTime
          /// </summary>
          [global::System.Runtime.Serialization.DataMemberAttribute()]
          public System.DateTime BeginDateTime {
              get {
                  return this.BeginDateTimeField;
              }
              set {
                  // Same tick-only DateTime comparison as the parent: a change of Kind alone is
                  // ignored and the old Kind is kept.
                  if ((this.BeginDateTimeField.Equals(value) != true)) {
                      this.BeginDateTimeField = value;
                      this.RaisePropertyChanged("BeginDateTime");
                  }
              }
          }

          /// <summary>
          /// Gets or sets a EndDateTime
          /// </summary>
          [global::System.Runtime.Serialization.DataMemberAttribute()]
          public System.DateTime EndDateTime {
              get {
                  return this.EndDateTimeField;
              }
              set {
                  // No check ties this end to BeginDateTime above; a span that ends before it
                  // begins is stored as given.
                  if ((this.EndDateTimeField.Equals(value) != true)) {
                      this.EndDateTimeField = value;
                      this.RaisePropertyChanged("EndDateTime");
                  }
              }
          }

          /// <summary>
          /// Gets or sets a MissionRegistration
          /// </summary>
          [global::System.Runtime.Serialization.DataMemberAttribute()]
          public JalneTra.PrivalinTimeAttendanceServiceReference.MissionRegistration MissionRegistration {
              get {
                  return this.MissionRegistrationField;
              }
              set {
                  // Setting the parent does not add this detail to that parent's
                  // MissionRegistrationDetails array; both sides must be updated separately.
                  if ((object.ReferenceEquals(this.MissionRegistrationField, value) != true)) {
                      this.MissionRegistrationField = value;
                      this.RaisePropertyChanged("MissionRegistration");
                  }
              }
          }

          /// <summary>
          /// Gets or sets a MissionRegistrationId
          /// </summary>
          [global::System.Runtime.Serialization.DataMemberAttribute()]
          public System.Nullable<long> MissionRegistrationId {
              get {
                  return this.MissionRegistrationIdField;
              }
              set {
                  // Null over a stored id raises a notice, and so does any number over null,
                  // because Nullable<long>.Equals treats a missing value as unequal to every
                  // number.
                  if ((this.MissionRegistrationIdField.Equals(value) != true)) {
                      this.MissionRegistrationIdField = value;
                      this.RaisePropertyChanged("MissionRegistrationId");
                  }
              }
          }
    }
}
