/*
 * Pairs one matched e-mail entry from the account search with its relevance score; both setters
 * take any value.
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
	public class CloudSearchResultOfEmailSearchModel {
	    /// <summary>
	    /// Until set, Value is null and Score is zero, so readers must allow for an empty result.
	    /// </summary>
	    public CloudSearchResultOfEmailSearchModel() {
	    }
	    /// <summary>
	    /// The backing fields are hidden from the debugger, so each value shows only once, through
	    /// its property.
	    /// </summary>
	    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	    private EmailSearchModel _value;
	    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	    private double _score;
	    public EmailSearchModel Value { get { return _value; } set { _value = value; } }
	    public double Score { get { return _score; } set { _score = value; } }
	}
}
#pragma warning restore 1591
