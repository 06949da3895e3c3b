/*
 * Permanent database record pairing a procedure with its recommended maximum trial time.
 */
using System;
using System.Xml.Serialization;

namespace Schemas
{
    [Serializable()]
    [XmlType(Namespace="http://tempuri.org/SafetyTourPermanentDatabase.xsd")]
    public class RecommendedMaxTrialTimeType
    {
        public ProcedureType Procedure;

        public double RecommendedMaxTime;
    }
}
