/*
 * XmlSerializer writes these values as their member names in the database XML.
 */
using System;
using System.Xml.Serialization;

namespace Schemas
{
    /// <summary>
    /// What an animated sentence says.
    /// </summary>
    [Serializable()]
    [XmlType(Namespace="http://tempuri.org/SafetyTourPermanentDatabase.xsd")]
    public enum ConceptType
    {
        /// <summary>
        /// Renaming a member stops existing entries that use the old name from loading.
        /// </summary>
        Welcome,
        AskRepeatWhyOrTry,
        WrongAction,
        TooFast,
        OfferHint,
        Congratulations,
        TryAgain,
        WellDone
    }
}
