/*
 * Pairs one matched character from the account search with its relevance score, as a mutable
 * holder with no checks.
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
	public class CloudSearchResultOfCharacterSearchModel {
	    /// <summary>
	    /// Leaves Value null and Score zero, so a deserializer can build the object first and set
	    /// both properties afterwards.
	    /// </summary>
	    public CloudSearchResultOfCharacterSearchModel() {
	    }
	    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	    private CharacterSearchModel _value;
	    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	    private double _score;
	    public CharacterSearchModel Value { get { return _value; } set { _value = value; } }
	    /// <summary>
	    /// Any double is accepted, negative or NaN included; nothing here limits or sorts scores.
	    /// </summary>
	    public double Score { get { return _score; } set { _score = value; } }
	}
}
#pragma warning restore 1591
