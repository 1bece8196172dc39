/*
 * Pairs one matched user name entry from the account search with its relevance score, with no
 * validation on either.
 */
using System.CodeDom.Compiler;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.Serialization.Json;

#pragma warning disable 108

#pragma warning disable 114

#pragma warning disable 1591

namespace Dratavo.ServiceClients.Contracts {
	public class CloudSearchResultOfUsernameSearchModel {
	    /// <summary>
	    /// The constructor does nothing, so Value stays null and Score stays zero until a caller or
	    /// deserializer sets them.
	    /// </summary>
	    public CloudSearchResultOfUsernameSearchModel() {
	    }
	    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	    private UsernameSearchModel _value;
	    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	    private double _score;
	    public UsernameSearchModel Value { get { return _value; } set { _value = value; } }
	    /// <summary>
	    /// No range is enforced; a higher or lower score carries meaning only by how callers
	    /// compare them.
	    /// </summary>
	    public double Score { get { return _score; } set { _score = value; } }
	}
}
#pragma warning restore 1591
