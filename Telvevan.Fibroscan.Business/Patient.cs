/*
 * Holds a patient's identity, demographic and referral fields as protected members. Only this
 * class and derived classes can reach them, and this class itself defines no accessors or methods.
 */
using System;
using Telvevan.Fibroscan.Business.Enums;

namespace Telvevan.Fibroscan.Business
{
    public class Patient
    {
        #region Properties

        //Id attribute
        protected long _patientId = long.MinValue;

        protected string _patientUniqueId;
        protected string _lastname;
        protected string _firstname;
        protected Gender _gender;
        /// <summary>
        /// The birthdate is nullable, so it can be absent. An unset gender instead falls to
        /// Gender.Unknown, the enum's zero value.
        /// </summary>
        protected DateTime? _birthdate;
        protected string _code;
        protected string _indication;
        protected string _referringPhysician;

        #endregion
    }
}
