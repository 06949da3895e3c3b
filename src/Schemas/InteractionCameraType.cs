/*
 * Permanent database record naming the camera to use for one step of one procedure.
 */
using System;
using System.Xml.Serialization;

namespace Schemas
{
    [Serializable()]
    [XmlType(Namespace="http://tempuri.org/SafetyTourPermanentDatabase.xsd")]
    public class InteractionCameraType
    {
        public ProcedureType Procedure;

        public int Step;

        public string Camera;
    }
}
