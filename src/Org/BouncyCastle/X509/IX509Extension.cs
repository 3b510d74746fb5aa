/*
 * Exposes an X.509 object's critical and non-critical extension OIDs as sets and returns an
 * extension value by OID.
 */
#region

using System;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Utilities.Collections;

#endregion

namespace Org.BouncyCastle.X509
{
    public interface IX509Extension
    {
        ISet GetCriticalExtensionOids();

        ISet GetNonCriticalExtensionOids();

        /// <summary>
        /// Obsolete string overload; the attribute points callers to the DerObjectIdentifier
        /// version.
        /// </summary>
        [Obsolete("Use version taking a DerObjectIdentifier instead")]
        Asn1OctetString GetExtensionValue(string oid);

        Asn1OctetString GetExtensionValue(DerObjectIdentifier oid);
    }
}
