using System;
using System.Xml.Serialization;

namespace Schemas
{
    /// <summary>
    /// Subtitle languages, named as SystemLanguage names them.
    /// </summary>
    [Serializable()]
    [XmlType(Namespace="http://tempuri.org/SafetyTourPermanentDatabase.xsd")]
    public enum SupportedLanguageType
    {
        English,
        Spanish,
        French,
        German,
        Italian,
        Portuguese
    }
}
