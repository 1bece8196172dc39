/*
 * Base class for timeline entries, where only members marked JsonProperty are serialized. The
 * timestamp is always read and stored as UTC. The update methods raise PropertyChanged only when
 * the value really changes. Equals prefers client identifiers and falls back to server
 * identifiers.
 */
using System;
using System.ComponentModel;
using Newtonsoft.Json;

namespace Common
{
   [JsonObject( MemberSerialization.OptIn )]
   public abstract class TimelineEvent : INotifyPropertyChanged
   {
      [JsonProperty]
      public Guid ClientID { get; set; }

      [JsonProperty]
      public Guid ServerID { get; set; }

      private DateTime _timestamp;
      [JsonProperty]
      public DateTime Timestamp
      {
         get
         {
            // An Unspecified value is relabelled UTC without shifting the clock, so 10:00
            // Unspecified reads back as 10:00 UTC.
            return _timestamp.Kind == DateTimeKind.Unspecified ? DateTime.SpecifyKind( _timestamp, DateTimeKind.Utc ) : _timestamp;
         }
         set
         {
            // A Local value is converted to UTC; an Unspecified value is relabelled the same way,
            // not converted.
            _timestamp = value.Kind == DateTimeKind.Local ? value.ToUniversalTime() : ( value.Kind == DateTimeKind.Utc ? value : DateTime.SpecifyKind( value, DateTimeKind.Utc ) );
         }
      }

      [JsonProperty]
      public int SenderID { get; set; }

      public event PropertyChangedEventHandler PropertyChanged;

      protected void OnPropertyChanged( string name )
      {
         PropertyChangedEventHandler handler = PropertyChanged;
         if ( handler != null )
            handler( this, new PropertyChangedEventArgs( name ) );
      }

      public void UpdateTimestamp( DateTime timestamp )
      {
         // DateTime equality compares ticks and ignores Kind, so a value that differs only in Kind
         // raises no event.
         if ( Timestamp != timestamp )
         {
            Timestamp = timestamp;
            OnPropertyChanged( "Timestamp" );
         }
      }

      public void UpdateServerID( Guid serverID )
      {
         // An empty Guid is ignored, so an assigned server ID is never cleared.
         if ( !serverID.Equals( Guid.Empty ) )
         {
            if ( !ServerID.Equals( serverID ) )
            {
               ServerID = serverID;
               OnPropertyChanged( "ServerID" );
            }
         }
      }

      public bool Equals( TimelineEvent timelineEvent )
      {
         // When both client IDs are set they decide alone: differing client IDs give false even if
         // the server IDs match.
         if ( !ClientID.Equals( Guid.Empty ) && !timelineEvent.ClientID.Equals( Guid.Empty ) )
            return ClientID.Equals( timelineEvent.ClientID );
         if ( !ServerID.Equals( Guid.Empty ) && !timelineEvent.ServerID.Equals( Guid.Empty ) )
            return ServerID.Equals( timelineEvent.ServerID );
         else
            return false;
      }
   }
}
