/*
 * Pairs one matched linked platform account from the account search with its relevance score, held
 * as a plain mutable pair.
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
	public class CloudSearchResultOfPlatformSearchModel {
	    /// <summary>
	    /// Creates an empty result: Value is null and Score is zero until both properties are
	    /// assigned.
	    /// </summary>
	    public CloudSearchResultOfPlatformSearchModel() {
	    }
	    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	    private PlatformSearchModel _value;
	    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	    private double _score;
	    /// <summary>
	    /// The setter accepts null, so callers must check Value before reading the platform entry.
	    /// </summary>
	    public PlatformSearchModel Value { get { return _value; } set { _value = value; } }
	    public double Score { get { return _score; } set { _score = value; } }
	}
}
#pragma warning restore 1591
