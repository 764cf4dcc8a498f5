/*
 * Holds one signaling request as a protobuf message in which at most one of thirteen payloads is
 * set at a time. All payloads share a single object field, and an enum records which one is
 * active. The typed properties read and write that shared slot, so setting any payload replaces
 * whatever was there before. WriteTo and CalculateSize serialize the message and must agree byte
 * for byte, while MergeFrom on a coded stream parses it, driven by the static Parser. Clone,
 * Equals and GetHashCode all branch on the active case, and fields the schema does not know are
 * kept in an unknown-field set that is copied, compared, hashed and written back out.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace SelvaTo.Proto {
  #region Messages
  /// <summary>
  /// Implementing IMessage&lt;SignalRequest&gt; is what lets Google.Protobuf parse, format and
  /// reflect over this type through its general message APIs.
  /// </summary>
  public sealed class SignalRequest : pb::IMessage<SignalRequest>
  {
    /// <summary>
    /// The factory gives every parse a fresh empty instance, which MergeFrom then fills from the
    /// input, so parsed messages never share state.
    /// </summary>
    private static readonly pb::MessageParser<SignalRequest> _parser = new pb::MessageParser<SignalRequest>(() => new SignalRequest());
    /// <summary>
    /// Stays null until an unrecognized tag is read or merged in, which is why every method that
    /// uses it checks for null first.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<SignalRequest> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      // Index 0 must match this message's position among the message types of the file descriptor,
      // or reflection and JSON formatting would describe the wrong message.
      get { return global::SelvaTo.Proto.SelvatoRtcReflection.Descriptor.MessageTypes[0]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      // The explicit interface member returns the same static descriptor, so code that holds only
      // an IMessage sees the same schema as code using the concrete type.
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public SignalRequest() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public SignalRequest(SignalRequest other) : this() {
      // Deep copies the active payload through its own Clone, so the copy shares no mutable
      // sub-message with the original; when the case is None, no branch matches and the payload
      // stays empty.
      switch (other.MessageCase) {
        case MessageOneofCase.Offer:
          Offer = other.Offer.Clone();
          break;
        case MessageOneofCase.Answer:
          Answer = other.Answer.Clone();
          break;
        case MessageOneofCase.Trickle:
          Trickle = other.Trickle.Clone();
          break;
        case MessageOneofCase.AddTrack:
          AddTrack = other.AddTrack.Clone();
          break;
        case MessageOneofCase.Mute:
          Mute = other.Mute.Clone();
          break;
        case MessageOneofCase.Subscription:
          Subscription = other.Subscription.Clone();
          break;
        case MessageOneofCase.TrackSetting:
          TrackSetting = other.TrackSetting.Clone();
          break;
        case MessageOneofCase.Leave:
          Leave = other.Leave.Clone();
          break;
        case MessageOneofCase.UpdateLayers:
          UpdateLayers = other.UpdateLayers.Clone();
          break;
        case MessageOneofCase.SubscriptionPermission:
          SubscriptionPermission = other.SubscriptionPermission.Clone();
          break;
        case MessageOneofCase.SyncState:
          SyncState = other.SyncState.Clone();
          break;
        case MessageOneofCase.Simulate:
          Simulate = other.Simulate.Clone();
          break;
        case MessageOneofCase.Ping:
          // Ping is a plain long, so assignment copies the value and no Clone is needed.
          Ping = other.Ping;
          break;
      }

      // Unknown fields are copied as well, so a cloned message writes out the same unrecognized
      // data as its source.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public SignalRequest Clone() {
      // Goes through the copy constructor, so Clone yields the same deep copy of the payload and
      // unknown fields.
      return new SignalRequest(this);
    }

    /// <summary>Field number for the "offer" field.</summary>
    public const int OfferFieldNumber = 1;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::SelvaTo.Proto.SessionDescription Offer {
      // Returns null whenever another case is active even though message_ is non-null, and casting
      // only when the case matches keeps the cast from failing on a different payload type.
      get { return messageCase_ == MessageOneofCase.Offer ? (global::SelvaTo.Proto.SessionDescription) message_ : null; }
      set {
        // Assigning null clears the whole oneof to None, whichever case was active, so Offer =
        // null also drops an active Answer or Ping.
        message_ = value;
        messageCase_ = value == null ? MessageOneofCase.None : MessageOneofCase.Offer;
      }
    }

    /// <summary>Field number for the "answer" field.</summary>
    public const int AnswerFieldNumber = 2;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::SelvaTo.Proto.SessionDescription Answer {
      // Offer and Answer use the same SessionDescription type, so only messageCase_ tells them
      // apart in memory, and only the tag (10 versus 18) tells them apart on the wire.
      get { return messageCase_ == MessageOneofCase.Answer ? (global::SelvaTo.Proto.SessionDescription) message_ : null; }
      set {
        message_ = value;
        messageCase_ = value == null ? MessageOneofCase.None : MessageOneofCase.Answer;
      }
    }

    /// <summary>Field number for the "trickle" field.</summary>
    public const int TrickleFieldNumber = 3;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::SelvaTo.Proto.TrickleRequest Trickle {
      get { return messageCase_ == MessageOneofCase.Trickle ? (global::SelvaTo.Proto.TrickleRequest) message_ : null; }
      set {
        message_ = value;
        messageCase_ = value == null ? MessageOneofCase.None : MessageOneofCase.Trickle;
      }
    }

    /// <summary>Field number for the "add_track" field.</summary>
    public const int AddTrackFieldNumber = 4;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::SelvaTo.Proto.AddTrackRequest AddTrack {
      // Follows the same pattern as every payload property: the value comes back only while
      // AddTrack is the active case.
      get { return messageCase_ == MessageOneofCase.AddTrack ? (global::SelvaTo.Proto.AddTrackRequest) message_ : null; }
      set {
        message_ = value;
        messageCase_ = value == null ? MessageOneofCase.None : MessageOneofCase.AddTrack;
      }
    }

    /// <summary>Field number for the "mute" field.</summary>
    public const int MuteFieldNumber = 5;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::SelvaTo.Proto.MuteTrackRequest Mute {
      get { return messageCase_ == MessageOneofCase.Mute ? (global::SelvaTo.Proto.MuteTrackRequest) message_ : null; }
      set {
        message_ = value;
        messageCase_ = value == null ? MessageOneofCase.None : MessageOneofCase.Mute;
      }
    }

    /// <summary>Field number for the "subscription" field.</summary>
    public const int SubscriptionFieldNumber = 6;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::SelvaTo.Proto.UpdateSubscription Subscription {
      get { return messageCase_ == MessageOneofCase.Subscription ? (global::SelvaTo.Proto.UpdateSubscription) message_ : null; }
      set {
        message_ = value;
        messageCase_ = value == null ? MessageOneofCase.None : MessageOneofCase.Subscription;
      }
    }

    /// <summary>Field number for the "track_setting" field.</summary>
    public const int TrackSettingFieldNumber = 7;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::SelvaTo.Proto.UpdateTrackSettings TrackSetting {
      // Like the other message properties, reading TrackSetting while a different case is active
      // gives null rather than a default instance.
      get { return messageCase_ == MessageOneofCase.TrackSetting ? (global::SelvaTo.Proto.UpdateTrackSettings) message_ : null; }
      set {
        message_ = value;
        messageCase_ = value == null ? MessageOneofCase.None : MessageOneofCase.TrackSetting;
      }
    }

    /// <summary>Field number for the "leave" field.</summary>
    public const int LeaveFieldNumber = 8;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::SelvaTo.Proto.LeaveRequest Leave {
      get { return messageCase_ == MessageOneofCase.Leave ? (global::SelvaTo.Proto.LeaveRequest) message_ : null; }
      set {
        message_ = value;
        messageCase_ = value == null ? MessageOneofCase.None : MessageOneofCase.Leave;
      }
    }

    /// <summary>Field number for the "update_layers" field.</summary>
    public const int UpdateLayersFieldNumber = 10;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::SelvaTo.Proto.UpdateVideoLayers UpdateLayers {
      get { return messageCase_ == MessageOneofCase.UpdateLayers ? (global::SelvaTo.Proto.UpdateVideoLayers) message_ : null; }
      set {
        message_ = value;
        messageCase_ = value == null ? MessageOneofCase.None : MessageOneofCase.UpdateLayers;
      }
    }

    /// <summary>Field number for the "subscription_permission" field.</summary>
    public const int SubscriptionPermissionFieldNumber = 11;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::SelvaTo.Proto.SubscriptionPermission SubscriptionPermission {
      // The property and its type share a name, so the fully qualified type name here keeps the
      // two from clashing.
      get { return messageCase_ == MessageOneofCase.SubscriptionPermission ? (global::SelvaTo.Proto.SubscriptionPermission) message_ : null; }
      set {
        message_ = value;
        messageCase_ = value == null ? MessageOneofCase.None : MessageOneofCase.SubscriptionPermission;
      }
    }

    /// <summary>Field number for the "sync_state" field.</summary>
    public const int SyncStateFieldNumber = 12;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::SelvaTo.Proto.SyncState SyncState {
      get { return messageCase_ == MessageOneofCase.SyncState ? (global::SelvaTo.Proto.SyncState) message_ : null; }
      set {
        message_ = value;
        messageCase_ = value == null ? MessageOneofCase.None : MessageOneofCase.SyncState;
      }
    }

    /// <summary>Field number for the "simulate" field.</summary>
    public const int SimulateFieldNumber = 13;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::SelvaTo.Proto.SimulateScenario Simulate {
      get { return messageCase_ == MessageOneofCase.Simulate ? (global::SelvaTo.Proto.SimulateScenario) message_ : null; }
      set {
        message_ = value;
        messageCase_ = value == null ? MessageOneofCase.None : MessageOneofCase.Simulate;
      }
    }

    /// <summary>Field number for the "ping" field.</summary>
    public const int PingFieldNumber = 14;
    /// <summary>
    /// Unlike the message properties, this setter never clears the oneof: assigning 0 still makes
    /// Ping the active case, so the 0 is written out and is not confused with an empty request.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public long Ping {
      // The long is stored boxed in message_ and unboxed here; when Ping is not active, the getter
      // returns 0 instead.
      get { return messageCase_ == MessageOneofCase.Ping ? (long) message_ : 0L; }
      set {
        message_ = value;
        messageCase_ = MessageOneofCase.Ping;
      }
    }

    /// <summary>
    /// Holds the single active payload, either a sub-message or a boxed long for Ping, and is null
    /// when the case is None.
    /// </summary>
    private object message_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public MessageOneofCase MessageCase {
      get { return messageCase_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearMessage() {
      messageCase_ = MessageOneofCase.None;
      message_ = null;
    }
    /// <summary>
    /// Starts as None, so a new or fully cleared message serializes to nothing apart from any
    /// unknown fields.
    /// </summary>
    private MessageOneofCase messageCase_ = MessageOneofCase.None;
    /// <summary>
    /// Each value equals the protobuf field number of its payload, so the case number, the
    /// FieldNumber constants and the tags in WriteTo and MergeFrom all line up; None is 0, meaning
    /// nothing is set.
    /// </summary>
    public enum MessageOneofCase {
      None = 0,
      Offer = 1,
      Answer = 2,
      Trickle = 3,
      AddTrack = 4,
      Mute = 5,
      Subscription = 6,
      TrackSetting = 7,
      Leave = 8,
      UpdateLayers = 10,
      SubscriptionPermission = 11,
      SyncState = 12,
      Simulate = 13,
      Ping = 14,
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      // The as cast turns any object of another type into null, which the typed overload reports
      // as unequal.
      return Equals(other as SignalRequest);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(SignalRequest other) {
      // A null argument is never equal, and comparing a message with itself skips all field
      // checks.
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // The getters return null for inactive cases, so two messages with different active payloads
      // fail at the first check that touches either payload.
      if (!object.Equals(Offer, other.Offer)) return false;
      if (!object.Equals(Answer, other.Answer)) return false;
      if (!object.Equals(Trickle, other.Trickle)) return false;
      if (!object.Equals(AddTrack, other.AddTrack)) return false;
      if (!object.Equals(Mute, other.Mute)) return false;
      if (!object.Equals(Subscription, other.Subscription)) return false;
      if (!object.Equals(TrackSetting, other.TrackSetting)) return false;
      if (!object.Equals(Leave, other.Leave)) return false;
      if (!object.Equals(UpdateLayers, other.UpdateLayers)) return false;
      if (!object.Equals(SubscriptionPermission, other.SubscriptionPermission)) return false;
      if (!object.Equals(SyncState, other.SyncState)) return false;
      if (!object.Equals(Simulate, other.Simulate)) return false;
      // The Ping getter returns 0 both for an active Ping of 0 and for an unset oneof, so these
      // two values compare equal here.
      if (Ping != other.Ping) return false;
      // This case comparison is what separates an active Ping of 0 from an empty request.
      if (MessageCase != other.MessageCase) return false;
      // The static object.Equals treats two null unknown-field sets as equal and one null against
      // one non-null as unequal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      // Example: with Ping = 5 and no unknown fields, the hash goes 1 ^ 5 = 4, then 4 ^ 14 = 10,
      // since a long of 5 hashes to 5.
      int hash = 1;
      // Only the active payload contributes, which matches Equals, where inactive payloads all
      // read as null or 0.
      if (messageCase_ == MessageOneofCase.Offer) hash ^= Offer.GetHashCode();
      if (messageCase_ == MessageOneofCase.Answer) hash ^= Answer.GetHashCode();
      if (messageCase_ == MessageOneofCase.Trickle) hash ^= Trickle.GetHashCode();
      if (messageCase_ == MessageOneofCase.AddTrack) hash ^= AddTrack.GetHashCode();
      if (messageCase_ == MessageOneofCase.Mute) hash ^= Mute.GetHashCode();
      if (messageCase_ == MessageOneofCase.Subscription) hash ^= Subscription.GetHashCode();
      if (messageCase_ == MessageOneofCase.TrackSetting) hash ^= TrackSetting.GetHashCode();
      if (messageCase_ == MessageOneofCase.Leave) hash ^= Leave.GetHashCode();
      if (messageCase_ == MessageOneofCase.UpdateLayers) hash ^= UpdateLayers.GetHashCode();
      if (messageCase_ == MessageOneofCase.SubscriptionPermission) hash ^= SubscriptionPermission.GetHashCode();
      if (messageCase_ == MessageOneofCase.SyncState) hash ^= SyncState.GetHashCode();
      if (messageCase_ == MessageOneofCase.Simulate) hash ^= Simulate.GetHashCode();
      if (messageCase_ == MessageOneofCase.Ping) hash ^= Ping.GetHashCode();
      // Mixing in the case number keeps an active Ping of 0 (1 ^ 0 ^ 14 = 15) apart from an empty
      // message (1 ^ 0 = 1).
      hash ^= (int) messageCase_;
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      // Produces the JSON diagnostic form from the descriptor, so it reflects the active payload
      // without any custom formatting.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      // Each tag is (field number << 3) | wire type, and type 2 means length-delimited, so Offer's
      // field 1 gives 1 << 3 | 2 = 10 and Answer's field 2 gives 18.
      if (messageCase_ == MessageOneofCase.Offer) {
        output.WriteRawTag(10);
        // WriteMessage writes the sub-message's length before its bytes, which is what
        // CalculateSize's ComputeMessageSize accounts for.
        output.WriteMessage(Offer);
      }
      if (messageCase_ == MessageOneofCase.Answer) {
        output.WriteRawTag(18);
        output.WriteMessage(Answer);
      }
      if (messageCase_ == MessageOneofCase.Trickle) {
        output.WriteRawTag(26);
        output.WriteMessage(Trickle);
      }
      if (messageCase_ == MessageOneofCase.AddTrack) {
        output.WriteRawTag(34);
        output.WriteMessage(AddTrack);
      }
      if (messageCase_ == MessageOneofCase.Mute) {
        output.WriteRawTag(42);
        output.WriteMessage(Mute);
      }
      if (messageCase_ == MessageOneofCase.Subscription) {
        output.WriteRawTag(50);
        output.WriteMessage(Subscription);
      }
      if (messageCase_ == MessageOneofCase.TrackSetting) {
        output.WriteRawTag(58);
        output.WriteMessage(TrackSetting);
      }
      if (messageCase_ == MessageOneofCase.Leave) {
        output.WriteRawTag(66);
        output.WriteMessage(Leave);
      }
      if (messageCase_ == MessageOneofCase.UpdateLayers) {
        // Field 10 with wire type 2 gives 10 << 3 | 2 = 82.
        output.WriteRawTag(82);
        output.WriteMessage(UpdateLayers);
      }
      if (messageCase_ == MessageOneofCase.SubscriptionPermission) {
        output.WriteRawTag(90);
        output.WriteMessage(SubscriptionPermission);
      }
      if (messageCase_ == MessageOneofCase.SyncState) {
        output.WriteRawTag(98);
        output.WriteMessage(SyncState);
      }
      if (messageCase_ == MessageOneofCase.Simulate) {
        output.WriteRawTag(106);
        output.WriteMessage(Simulate);
      }
      if (messageCase_ == MessageOneofCase.Ping) {
        // Field 14 with wire type 0 (varint) gives 14 << 3 | 0 = 112.
        output.WriteRawTag(112);
        // Written as a varint, so small values take one byte while any negative value takes ten.
        output.WriteInt64(Ping);
      }
      // Unknown fields are written after the known ones, so unrecognized data from a parsed
      // message survives a round trip.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      // Has to mirror WriteTo exactly, because the computed size sets the length prefix when this
      // message is nested; changing one method without the other corrupts the output.
      int size = 0;
      if (messageCase_ == MessageOneofCase.Offer) {
        // The 1 is the tag byte: every tag here is below 128 and so fits in one varint byte, and
        // ComputeMessageSize adds the length prefix to the body size.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Offer);
      }
      if (messageCase_ == MessageOneofCase.Answer) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Answer);
      }
      if (messageCase_ == MessageOneofCase.Trickle) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Trickle);
      }
      if (messageCase_ == MessageOneofCase.AddTrack) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(AddTrack);
      }
      if (messageCase_ == MessageOneofCase.Mute) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Mute);
      }
      if (messageCase_ == MessageOneofCase.Subscription) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Subscription);
      }
      if (messageCase_ == MessageOneofCase.TrackSetting) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(TrackSetting);
      }
      if (messageCase_ == MessageOneofCase.Leave) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Leave);
      }
      if (messageCase_ == MessageOneofCase.UpdateLayers) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(UpdateLayers);
      }
      if (messageCase_ == MessageOneofCase.SubscriptionPermission) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(SubscriptionPermission);
      }
      if (messageCase_ == MessageOneofCase.SyncState) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(SyncState);
      }
      if (messageCase_ == MessageOneofCase.Simulate) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Simulate);
      }
      if (messageCase_ == MessageOneofCase.Ping) {
        // Example: a Ping of 300 needs two varint bytes, so it adds 1 + 2 = 3; a negative Ping
        // adds 1 + 10 = 11.
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(Ping);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(SignalRequest other) {
      // A null source is a no-op rather than an error.
      if (other == null) {
        return;
      }
      // When the source has no active case, no branch runs and only its unknown fields are merged.
      switch (other.MessageCase) {
        case MessageOneofCase.Offer:
          // The getter returns null when a different case is active, so a new instance replaces
          // that payload; when Offer is already active, the source's fields merge into the
          // existing instance.
          if (Offer == null) {
            Offer = new global::SelvaTo.Proto.SessionDescription();
          }
          Offer.MergeFrom(other.Offer);
          break;
        case MessageOneofCase.Answer:
          if (Answer == null) {
            Answer = new global::SelvaTo.Proto.SessionDescription();
          }
          Answer.MergeFrom(other.Answer);
          break;
        case MessageOneofCase.Trickle:
          if (Trickle == null) {
            Trickle = new global::SelvaTo.Proto.TrickleRequest();
          }
          Trickle.MergeFrom(other.Trickle);
          break;
        case MessageOneofCase.AddTrack:
          if (AddTrack == null) {
            AddTrack = new global::SelvaTo.Proto.AddTrackRequest();
          }
          AddTrack.MergeFrom(other.AddTrack);
          break;
        case MessageOneofCase.Mute:
          if (Mute == null) {
            Mute = new global::SelvaTo.Proto.MuteTrackRequest();
          }
          Mute.MergeFrom(other.Mute);
          break;
        case MessageOneofCase.Subscription:
          if (Subscription == null) {
            Subscription = new global::SelvaTo.Proto.UpdateSubscription();
          }
          Subscription.MergeFrom(other.Subscription);
          break;
        case MessageOneofCase.TrackSetting:
          if (TrackSetting == null) {
            TrackSetting = new global::SelvaTo.Proto.UpdateTrackSettings();
          }
          TrackSetting.MergeFrom(other.TrackSetting);
          break;
        case MessageOneofCase.Leave:
          if (Leave == null) {
            Leave = new global::SelvaTo.Proto.LeaveRequest();
          }
          Leave.MergeFrom(other.Leave);
          break;
        case MessageOneofCase.UpdateLayers:
          if (UpdateLayers == null) {
            UpdateLayers = new global::SelvaTo.Proto.UpdateVideoLayers();
          }
          UpdateLayers.MergeFrom(other.UpdateLayers);
          break;
        case MessageOneofCase.SubscriptionPermission:
          if (SubscriptionPermission == null) {
            SubscriptionPermission = new global::SelvaTo.Proto.SubscriptionPermission();
          }
          SubscriptionPermission.MergeFrom(other.SubscriptionPermission);
          break;
        case MessageOneofCase.SyncState:
          if (SyncState == null) {
            SyncState = new global::SelvaTo.Proto.SyncState();
          }
          SyncState.MergeFrom(other.SyncState);
          break;
        case MessageOneofCase.Simulate:
          if (Simulate == null) {
            Simulate = new global::SelvaTo.Proto.SimulateScenario();
          }
          Simulate.MergeFrom(other.Simulate);
          break;
        case MessageOneofCase.Ping:
          // Ping is a scalar, so merging simply overwrites, and the source's value wins even when
          // it is 0.
          Ping = other.Ping;
          break;
      }

      // Combines the unknown fields of both messages, so neither side's unrecognized data is lost.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // ReadTag returns 0 at the end of input, which ends the loop; each pass consumes exactly one
      // field.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Any tag not listed, including a known field number arriving with a different wire
            // type, is stored as an unknown field rather than dropped.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 10: {
            // The new builder is pre-filled from the current Offer when Offer is active, so two
            // Offer fields in one stream merge, while an Offer after any other payload replaces
            // it.
            global::SelvaTo.Proto.SessionDescription subBuilder = new global::SelvaTo.Proto.SessionDescription();
            if (messageCase_ == MessageOneofCase.Offer) {
              subBuilder.MergeFrom(Offer);
            }
            // ReadMessage reads the length prefix and reads the sub-message only within that many
            // bytes.
            input.ReadMessage(subBuilder);
            // Assigning through the property also switches messageCase_ to Offer.
            Offer = subBuilder;
            break;
          }
          case 18: {
            global::SelvaTo.Proto.SessionDescription subBuilder = new global::SelvaTo.Proto.SessionDescription();
            if (messageCase_ == MessageOneofCase.Answer) {
              subBuilder.MergeFrom(Answer);
            }
            // The same merge-then-replace rule as Offer applies here: only a preceding Answer is
            // carried over into the new builder.
            input.ReadMessage(subBuilder);
            Answer = subBuilder;
            break;
          }
          case 26: {
            global::SelvaTo.Proto.TrickleRequest subBuilder = new global::SelvaTo.Proto.TrickleRequest();
            if (messageCase_ == MessageOneofCase.Trickle) {
              subBuilder.MergeFrom(Trickle);
            }
            input.ReadMessage(subBuilder);
            Trickle = subBuilder;
            break;
          }
          case 34: {
            global::SelvaTo.Proto.AddTrackRequest subBuilder = new global::SelvaTo.Proto.AddTrackRequest();
            if (messageCase_ == MessageOneofCase.AddTrack) {
              subBuilder.MergeFrom(AddTrack);
            }
            input.ReadMessage(subBuilder);
            AddTrack = subBuilder;
            break;
          }
          case 42: {
            global::SelvaTo.Proto.MuteTrackRequest subBuilder = new global::SelvaTo.Proto.MuteTrackRequest();
            if (messageCase_ == MessageOneofCase.Mute) {
              subBuilder.MergeFrom(Mute);
            }
            input.ReadMessage(subBuilder);
            Mute = subBuilder;
            break;
          }
          case 50: {
            global::SelvaTo.Proto.UpdateSubscription subBuilder = new global::SelvaTo.Proto.UpdateSubscription();
            if (messageCase_ == MessageOneofCase.Subscription) {
              subBuilder.MergeFrom(Subscription);
            }
            input.ReadMessage(subBuilder);
            Subscription = subBuilder;
            break;
          }
          case 58: {
            global::SelvaTo.Proto.UpdateTrackSettings subBuilder = new global::SelvaTo.Proto.UpdateTrackSettings();
            if (messageCase_ == MessageOneofCase.TrackSetting) {
              subBuilder.MergeFrom(TrackSetting);
            }
            input.ReadMessage(subBuilder);
            TrackSetting = subBuilder;
            break;
          }
          case 66: {
            global::SelvaTo.Proto.LeaveRequest subBuilder = new global::SelvaTo.Proto.LeaveRequest();
            if (messageCase_ == MessageOneofCase.Leave) {
              subBuilder.MergeFrom(Leave);
            }
            input.ReadMessage(subBuilder);
            Leave = subBuilder;
            break;
          }
          // Tag 82 is field 10 as length-delimited, matching UpdateLayersFieldNumber.
          case 82: {
            global::SelvaTo.Proto.UpdateVideoLayers subBuilder = new global::SelvaTo.Proto.UpdateVideoLayers();
            if (messageCase_ == MessageOneofCase.UpdateLayers) {
              subBuilder.MergeFrom(UpdateLayers);
            }
            input.ReadMessage(subBuilder);
            UpdateLayers = subBuilder;
            break;
          }
          case 90: {
            global::SelvaTo.Proto.SubscriptionPermission subBuilder = new global::SelvaTo.Proto.SubscriptionPermission();
            if (messageCase_ == MessageOneofCase.SubscriptionPermission) {
              subBuilder.MergeFrom(SubscriptionPermission);
            }
            input.ReadMessage(subBuilder);
            SubscriptionPermission = subBuilder;
            break;
          }
          case 98: {
            global::SelvaTo.Proto.SyncState subBuilder = new global::SelvaTo.Proto.SyncState();
            if (messageCase_ == MessageOneofCase.SyncState) {
              subBuilder.MergeFrom(SyncState);
            }
            // A SyncState that appears after a different payload starts from an empty builder,
            // because the case check above fails.
            input.ReadMessage(subBuilder);
            SyncState = subBuilder;
            break;
          }
          case 106: {
            global::SelvaTo.Proto.SimulateScenario subBuilder = new global::SelvaTo.Proto.SimulateScenario();
            if (messageCase_ == MessageOneofCase.Simulate) {
              subBuilder.MergeFrom(Simulate);
            }
            input.ReadMessage(subBuilder);
            Simulate = subBuilder;
            break;
          }
          case 112: {
            // Reads a varint into the long; if Ping occurs more than once in a stream, the last
            // value wins.
            Ping = input.ReadInt64();
            break;
          }
        }
      }
    }

  }
  #endregion
}
