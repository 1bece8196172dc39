/*
 * Holds one host's status as five independent, mutable values, each stored in a private field and
 * exposed through a property that neither checks nor converts what it gets.
 */
using System.Diagnostics;
using Dratavo.Cerium;
using ProtoBuf;
using Dratavo.Logging;

namespace Dratavo.ServiceClients.Contracts
{
	public class HostStatusContract
	{
		#region Private fields
		
		/// <summary>
		/// Backing fields are hidden from debugger views, so each value shows only once, through
		/// its property.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		int _regionID;
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string _hostName;
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		int _hostTypeID;
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string _hostTypeName;
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		HostStatus _hostStatus;

		#endregion
		
		#region Constructors
		
		/// <summary>
		/// Leaves every field at its default: zero numbers, null strings.
		/// </summary>
		public HostStatusContract ()
		{
		}
		
		#endregion
		
		#region Properties
		
		public int RegionID {
			get { return this._regionID; }
			set { this._regionID = value; }
		}
		
		public string HostName {
			get { return this._hostName; }
			set { this._hostName = value; }
		}
		
		/// <summary>
		/// The type number and HostTypeName are stored separately, so setting one never updates the
		/// other.
		/// </summary>
		public int HostTypeID {
			get { return this._hostTypeID; }
			set { this._hostTypeID = value; }
		}
		
		public string HostTypeName {
			get { return this._hostTypeName; }
			set { this._hostTypeName = value; }
		}
		
		public HostStatus HostStatus {
			get { return this._hostStatus; }
			set { this._hostStatus = value; }
		}
		#endregion
	}
}
