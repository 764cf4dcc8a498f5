/*
 * Holds one signal response message that carries at most one of seventeen alternatives, such as a
 * join result, a session offer or answer, a refresh token or a pong value, and converts it to and
 * from the protobuf wire format. All alternatives share one object slot, message_, and a case tag,
 * messageCase_, says which one it holds. Each property setter writes both fields together, and
 * each getter reads the slot only when the tag matches. Clone and the copy constructor copy the
 * held alternative, while Equals and GetHashCode compare it. WriteTo and CalculateSize encode it,
 * and the two MergeFrom overloads combine in another message or decode bytes from a stream, with
 * unrecognized fields kept to the side.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace SelvaTo.Proto {

#region Messages
/// <summary>
/// The debugger shows an instance through ToString, which renders it as diagnostic JSON. The type
/// is sealed and implements IMessage, equality by value and deep cloning, so library parsers and
/// formatters can handle it.
/// </summary>
[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed class SignalResponse : pb::IMessage<SignalResponse>
    , pb::IMessage, global::System.IEquatable<SignalResponse>, pb::IDeepCloneable<SignalResponse>
{
  /// <summary>
  /// One parser is shared by every caller through Parser. Its factory lambda builds an empty
  /// instance for each parse, and the parser then fills that instance through
  /// MergeFrom(CodedInputStream).
  /// </summary>
  private static readonly pb::MessageParser<SignalResponse> _parser = new pb::MessageParser<SignalResponse>(() => new SignalResponse());
  /// <summary>
  /// Holds fields read from a stream whose tags match no case in MergeFrom(CodedInputStream). It
  /// stays null until such a field arrives. It is cloned, merged, compared, hashed, sized and
  /// written, so unrecognized data passes through a read and write unchanged.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public static pb::MessageParser<SignalResponse> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public static pbr::MessageDescriptor Descriptor {
    // Takes entry 1 from the message types of the reflection class for this schema, so the
    // descriptor comes from that list and not from this class.
    get { return global::SelvaTo.Proto.SelvatoRtcReflection.Descriptor.MessageTypes[1]; }
  }

  /// <summary>
  /// The explicit interface version returns the same static descriptor, so code that only has an
  /// IMessage still reaches the schema.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  /// <summary>
  /// A new instance has MessageCase None and no unknown fields. Every getter then returns null, an
  /// empty string or zero.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public SignalResponse() {
  }

  /// <summary>
  /// Copies other by switching on its case, so only the one alternative that is set gets copied. If
  /// other is None, nothing in the switch runs and the copy stays None.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public SignalResponse(SignalResponse other) : this() {
    switch (other.MessageCase) {
      case MessageOneofCase.Join:
        // Sub-messages are cloned rather than shared, so later changes to the copy's Join never
        // reach other, and the reverse also holds. The other message cases follow the same rule.
        Join = other.Join.Clone();
        break;
      case MessageOneofCase.Answer:
        Answer = other.Answer.Clone();
        break;
      case MessageOneofCase.Offer:
        Offer = other.Offer.Clone();
        break;
      case MessageOneofCase.Trickle:
        Trickle = other.Trickle.Clone();
        break;
      case MessageOneofCase.Update:
        Update = other.Update.Clone();
        break;
      case MessageOneofCase.TrackPublished:
        TrackPublished = other.TrackPublished.Clone();
        break;
      case MessageOneofCase.Leave:
        Leave = other.Leave.Clone();
        break;
      case MessageOneofCase.Mute:
        Mute = other.Mute.Clone();
        break;
      case MessageOneofCase.SpeakersChanged:
        SpeakersChanged = other.SpeakersChanged.Clone();
        break;
      case MessageOneofCase.RoomUpdate:
        RoomUpdate = other.RoomUpdate.Clone();
        break;
      case MessageOneofCase.ConnectionQuality:
        ConnectionQuality = other.ConnectionQuality.Clone();
        break;
      case MessageOneofCase.StreamStateUpdate:
        StreamStateUpdate = other.StreamStateUpdate.Clone();
        break;
      case MessageOneofCase.SubscribedQualityUpdate:
        SubscribedQualityUpdate = other.SubscribedQualityUpdate.Clone();
        break;
      case MessageOneofCase.SubscriptionPermissionUpdate:
        SubscriptionPermissionUpdate = other.SubscriptionPermissionUpdate.Clone();
        break;
      case MessageOneofCase.RefreshToken:
        // The string is assigned directly with no clone, because .NET strings are immutable.
        RefreshToken = other.RefreshToken;
        break;
      case MessageOneofCase.TrackUnpublished:
        TrackUnpublished = other.TrackUnpublished.Clone();
        break;
      case MessageOneofCase.Pong:
        // Pong is a long, so it is copied by value.
        Pong = other.Pong;
        break;
    }

    // Unknown fields are cloned along with the alternative, so the copy writes the same bytes as
    // the original.
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public SignalResponse Clone() {
    // Delegates to the copy constructor, so a clone and a copy made with new SignalResponse(x)
    // behave the same.
    return new SignalResponse(this);
  }

  /// <summary>Field number for the "join" field.</summary>
  public const int JoinFieldNumber = 1;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public global::SelvaTo.Proto.JoinResponse Join {
    // Returns null unless Join is the active case. Reading a property for a case that is not
    // active never fails a cast, even though message_ holds an object of another type.
    get { return messageCase_ == MessageOneofCase.Join ? (global::SelvaTo.Proto.JoinResponse) message_ : null; }
    set {
      // Setting any alternative replaces whatever was held. For example, after Offer = x, the
      // assignment Join = y leaves Offer returning null.
      message_ = value;
      // Assigning null clears the whole oneof to None and not just this property. So Join = null
      // also erases an Offer that was set before.
      messageCase_ = value == null ? MessageOneofCase.None : MessageOneofCase.Join;
    }
  }

  /// <summary>Field number for the "answer" field.</summary>
  public const int AnswerFieldNumber = 2;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public global::SelvaTo.Proto.SessionDescription Answer {
    get { return messageCase_ == MessageOneofCase.Answer ? (global::SelvaTo.Proto.SessionDescription) message_ : null; }
    set {
      message_ = value;
      messageCase_ = value == null ? MessageOneofCase.None : MessageOneofCase.Answer;
    }
  }

  /// <summary>Field number for the "offer" field.</summary>
  public const int OfferFieldNumber = 3;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public global::SelvaTo.Proto.SessionDescription Offer {
    // Answer and Offer share the type SessionDescription. Only messageCase_ tells them apart, so
    // an offer is never returned through Answer.
    get { return messageCase_ == MessageOneofCase.Offer ? (global::SelvaTo.Proto.SessionDescription) message_ : null; }
    set {
      message_ = value;
      messageCase_ = value == null ? MessageOneofCase.None : MessageOneofCase.Offer;
    }
  }

  /// <summary>Field number for the "trickle" field.</summary>
  public const int TrickleFieldNumber = 4;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public global::SelvaTo.Proto.TrickleRequest Trickle {
    get { return messageCase_ == MessageOneofCase.Trickle ? (global::SelvaTo.Proto.TrickleRequest) message_ : null; }
    set {
      message_ = value;
      messageCase_ = value == null ? MessageOneofCase.None : MessageOneofCase.Trickle;
    }
  }

  /// <summary>Field number for the "update" field.</summary>
  public const int UpdateFieldNumber = 5;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public global::SelvaTo.Proto.ParticipantUpdate Update {
    get { return messageCase_ == MessageOneofCase.Update ? (global::SelvaTo.Proto.ParticipantUpdate) message_ : null; }
    set {
      message_ = value;
      messageCase_ = value == null ? MessageOneofCase.None : MessageOneofCase.Update;
    }
  }

  /// <summary>Field number for the "track_published" field.</summary>
  public const int TrackPublishedFieldNumber = 6;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public global::SelvaTo.Proto.TrackPublishedResponse TrackPublished {
    get { return messageCase_ == MessageOneofCase.TrackPublished ? (global::SelvaTo.Proto.TrackPublishedResponse) message_ : null; }
    set {
      message_ = value;
      messageCase_ = value == null ? MessageOneofCase.None : MessageOneofCase.TrackPublished;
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

  /// <summary>Field number for the "mute" field.</summary>
  public const int MuteFieldNumber = 9;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public global::SelvaTo.Proto.MuteTrackRequest Mute {
    get { return messageCase_ == MessageOneofCase.Mute ? (global::SelvaTo.Proto.MuteTrackRequest) message_ : null; }
    set {
      message_ = value;
      messageCase_ = value == null ? MessageOneofCase.None : MessageOneofCase.Mute;
    }
  }

  /// <summary>Field number for the "speakers_changed" field.</summary>
  public const int SpeakersChangedFieldNumber = 10;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public global::SelvaTo.Proto.SpeakersChanged SpeakersChanged {
    get { return messageCase_ == MessageOneofCase.SpeakersChanged ? (global::SelvaTo.Proto.SpeakersChanged) message_ : null; }
    set {
      message_ = value;
      messageCase_ = value == null ? MessageOneofCase.None : MessageOneofCase.SpeakersChanged;
    }
  }

  /// <summary>Field number for the "room_update" field.</summary>
  public const int RoomUpdateFieldNumber = 11;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public global::SelvaTo.Proto.RoomUpdate RoomUpdate {
    get { return messageCase_ == MessageOneofCase.RoomUpdate ? (global::SelvaTo.Proto.RoomUpdate) message_ : null; }
    set {
      message_ = value;
      messageCase_ = value == null ? MessageOneofCase.None : MessageOneofCase.RoomUpdate;
    }
  }

  /// <summary>Field number for the "connection_quality" field.</summary>
  public const int ConnectionQualityFieldNumber = 12;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public global::SelvaTo.Proto.ConnectionQualityUpdate ConnectionQuality {
    get { return messageCase_ == MessageOneofCase.ConnectionQuality ? (global::SelvaTo.Proto.ConnectionQualityUpdate) message_ : null; }
    set {
      message_ = value;
      messageCase_ = value == null ? MessageOneofCase.None : MessageOneofCase.ConnectionQuality;
    }
  }

  /// <summary>Field number for the "stream_state_update" field.</summary>
  public const int StreamStateUpdateFieldNumber = 13;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public global::SelvaTo.Proto.StreamStateUpdate StreamStateUpdate {
    get { return messageCase_ == MessageOneofCase.StreamStateUpdate ? (global::SelvaTo.Proto.StreamStateUpdate) message_ : null; }
    set {
      message_ = value;
      messageCase_ = value == null ? MessageOneofCase.None : MessageOneofCase.StreamStateUpdate;
    }
  }

  /// <summary>Field number for the "subscribed_quality_update" field.</summary>
  public const int SubscribedQualityUpdateFieldNumber = 14;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public global::SelvaTo.Proto.SubscribedQualityUpdate SubscribedQualityUpdate {
    get { return messageCase_ == MessageOneofCase.SubscribedQualityUpdate ? (global::SelvaTo.Proto.SubscribedQualityUpdate) message_ : null; }
    set {
      message_ = value;
      messageCase_ = value == null ? MessageOneofCase.None : MessageOneofCase.SubscribedQualityUpdate;
    }
  }

  /// <summary>Field number for the "subscription_permission_update" field.</summary>
  public const int SubscriptionPermissionUpdateFieldNumber = 15;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public global::SelvaTo.Proto.SubscriptionPermissionUpdate SubscriptionPermissionUpdate {
    get { return messageCase_ == MessageOneofCase.SubscriptionPermissionUpdate ? (global::SelvaTo.Proto.SubscriptionPermissionUpdate) message_ : null; }
    set {
      message_ = value;
      messageCase_ = value == null ? MessageOneofCase.None : MessageOneofCase.SubscriptionPermissionUpdate;
    }
  }

  /// <summary>Field number for the "refresh_token" field.</summary>
  public const int RefreshTokenFieldNumber = 16;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public string RefreshToken {
    // Returns an empty string when this case is not active. A set token that happens to be empty
    // looks the same, so check MessageCase to tell the two apart.
    get { return messageCase_ == MessageOneofCase.RefreshToken ? (string) message_ : ""; }
    set {
      // Null is refused with an exception instead of clearing the oneof, so use ClearMessage to
      // clear it. Any non-null string, even an empty one, selects the RefreshToken case.
      message_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      messageCase_ = MessageOneofCase.RefreshToken;
    }
  }

  /// <summary>Field number for the "track_unpublished" field.</summary>
  public const int TrackUnpublishedFieldNumber = 17;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public global::SelvaTo.Proto.TrackUnpublishedResponse TrackUnpublished {
    get { return messageCase_ == MessageOneofCase.TrackUnpublished ? (global::SelvaTo.Proto.TrackUnpublishedResponse) message_ : null; }
    set {
      message_ = value;
      messageCase_ = value == null ? MessageOneofCase.None : MessageOneofCase.TrackUnpublished;
    }
  }

  /// <summary>Field number for the "pong" field.</summary>
  public const int PongFieldNumber = 18;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public long Pong {
    // The long is stored boxed in message_ and unboxed here. When this case is not active the
    // getter returns 0.
    get { return messageCase_ == MessageOneofCase.Pong ? (long) message_ : 0L; }
    set {
      message_ = value;
      // The setter always selects Pong, even for 0. So Pong = 0 still moves MessageCase away from
      // None and still makes WriteTo emit the field.
      messageCase_ = MessageOneofCase.Pong;
    }
  }

  /// <summary>
  /// The single storage slot for every alternative. Its runtime type depends on messageCase_: a
  /// sub-message, a string for RefreshToken or a boxed long for Pong.
  /// </summary>
  private object message_;
  /// <summary>Enum of possible cases for the "message" oneof.</summary>
  public enum MessageOneofCase {
    /// <summary>
    /// Apart from None, each case value equals the wire field number of its alternative. No case
    /// uses 7, so a field 7 in input goes to the unknown fields.
    /// </summary>
    None = 0,
    Join = 1,
    Answer = 2,
    Offer = 3,
    Trickle = 4,
    Update = 5,
    TrackPublished = 6,
    Leave = 8,
    Mute = 9,
    SpeakersChanged = 10,
    RoomUpdate = 11,
    ConnectionQuality = 12,
    StreamStateUpdate = 13,
    SubscribedQualityUpdate = 14,
    SubscriptionPermissionUpdate = 15,
    RefreshToken = 16,
    TrackUnpublished = 17,
    Pong = 18,
  }
  /// <summary>
  /// Starts as None. Every setter and ClearMessage write this field together with message_, so the
  /// two always agree about which alternative is held.
  /// </summary>
  private MessageOneofCase messageCase_ = MessageOneofCase.None;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public MessageOneofCase MessageCase {
    get { return messageCase_; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void ClearMessage() {
    // Resetting both fields at once returns the message to the empty state a new instance starts
    // in.
    messageCase_ = MessageOneofCase.None;
    message_ = null;
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override bool Equals(object other) {
    // The as cast yields null for an object of any other type, and the typed overload returns
    // false for null.
    return Equals(other as SignalResponse);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public bool Equals(SignalResponse other) {
    // A null argument is never equal. The same reference is equal at once, without comparing any
    // fields.
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // Each property returns null, an empty string or 0 unless its case is active, so comparing
    // every property compares only the active alternatives. Sub-messages are compared with their
    // own Equals, which compares by value.
    if (!object.Equals(Join, other.Join)) return false;
    if (!object.Equals(Answer, other.Answer)) return false;
    if (!object.Equals(Offer, other.Offer)) return false;
    if (!object.Equals(Trickle, other.Trickle)) return false;
    if (!object.Equals(Update, other.Update)) return false;
    if (!object.Equals(TrackPublished, other.TrackPublished)) return false;
    if (!object.Equals(Leave, other.Leave)) return false;
    if (!object.Equals(Mute, other.Mute)) return false;
    if (!object.Equals(SpeakersChanged, other.SpeakersChanged)) return false;
    if (!object.Equals(RoomUpdate, other.RoomUpdate)) return false;
    if (!object.Equals(ConnectionQuality, other.ConnectionQuality)) return false;
    if (!object.Equals(StreamStateUpdate, other.StreamStateUpdate)) return false;
    if (!object.Equals(SubscribedQualityUpdate, other.SubscribedQualityUpdate)) return false;
    if (!object.Equals(SubscriptionPermissionUpdate, other.SubscriptionPermissionUpdate)) return false;
    if (RefreshToken != other.RefreshToken) return false;
    if (!object.Equals(TrackUnpublished, other.TrackUnpublished)) return false;
    // Pong = 0 and an empty message both read Pong as 0, and RefreshToken = "" reads the same as
    // an unset token. The MessageCase check on the next line tells such pairs apart.
    if (Pong != other.Pong) return false;
    if (MessageCase != other.MessageCase) return false;
    // Unknown fields count toward equality, so two messages with the same alternative but
    // different unrecognized data are not equal.
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override int GetHashCode() {
    // Starts at 1, XORs in the hash of the active alternative only, and then the case number. For
    // example, Pong = 0 gives 1 ^ 0 ^ 18 = 19, while an empty message gives 1. This matches
    // Equals, which also separates those two.
    int hash = 1;
    if (messageCase_ == MessageOneofCase.Join) hash ^= Join.GetHashCode();
    if (messageCase_ == MessageOneofCase.Answer) hash ^= Answer.GetHashCode();
    if (messageCase_ == MessageOneofCase.Offer) hash ^= Offer.GetHashCode();
    if (messageCase_ == MessageOneofCase.Trickle) hash ^= Trickle.GetHashCode();
    if (messageCase_ == MessageOneofCase.Update) hash ^= Update.GetHashCode();
    if (messageCase_ == MessageOneofCase.TrackPublished) hash ^= TrackPublished.GetHashCode();
    if (messageCase_ == MessageOneofCase.Leave) hash ^= Leave.GetHashCode();
    if (messageCase_ == MessageOneofCase.Mute) hash ^= Mute.GetHashCode();
    if (messageCase_ == MessageOneofCase.SpeakersChanged) hash ^= SpeakersChanged.GetHashCode();
    if (messageCase_ == MessageOneofCase.RoomUpdate) hash ^= RoomUpdate.GetHashCode();
    if (messageCase_ == MessageOneofCase.ConnectionQuality) hash ^= ConnectionQuality.GetHashCode();
    if (messageCase_ == MessageOneofCase.StreamStateUpdate) hash ^= StreamStateUpdate.GetHashCode();
    if (messageCase_ == MessageOneofCase.SubscribedQualityUpdate) hash ^= SubscribedQualityUpdate.GetHashCode();
    if (messageCase_ == MessageOneofCase.SubscriptionPermissionUpdate) hash ^= SubscriptionPermissionUpdate.GetHashCode();
    // String hashing in .NET can differ between processes, so this hash should not be stored or
    // sent elsewhere.
    if (messageCase_ == MessageOneofCase.RefreshToken) hash ^= RefreshToken.GetHashCode();
    if (messageCase_ == MessageOneofCase.TrackUnpublished) hash ^= TrackUnpublished.GetHashCode();
    if (messageCase_ == MessageOneofCase.Pong) hash ^= Pong.GetHashCode();
    hash ^= (int) messageCase_;
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override string ToString() {
    // Produces diagnostic JSON for logs and the debugger, and is not meant for exchanging data.
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void WriteTo(pb::CodedOutputStream output) {
    // Only the active alternative is written. Each one is a raw tag followed by a length-prefixed
    // sub-message. The tag is the field number shifted left by 3, ORed with wire type 2 for
    // length-delimited data, so field 1 gives 10.
    if (messageCase_ == MessageOneofCase.Join) {
      output.WriteRawTag(10);
      output.WriteMessage(Join);
    }
    if (messageCase_ == MessageOneofCase.Answer) {
      output.WriteRawTag(18);
      output.WriteMessage(Answer);
    }
    if (messageCase_ == MessageOneofCase.Offer) {
      output.WriteRawTag(26);
      output.WriteMessage(Offer);
    }
    if (messageCase_ == MessageOneofCase.Trickle) {
      output.WriteRawTag(34);
      output.WriteMessage(Trickle);
    }
    if (messageCase_ == MessageOneofCase.Update) {
      output.WriteRawTag(42);
      output.WriteMessage(Update);
    }
    if (messageCase_ == MessageOneofCase.TrackPublished) {
      output.WriteRawTag(50);
      output.WriteMessage(TrackPublished);
    }
    if (messageCase_ == MessageOneofCase.Leave) {
      // Leave is field 8, so its tag is 8 << 3 | 2 = 66.
      output.WriteRawTag(66);
      output.WriteMessage(Leave);
    }
    if (messageCase_ == MessageOneofCase.Mute) {
      output.WriteRawTag(74);
      output.WriteMessage(Mute);
    }
    if (messageCase_ == MessageOneofCase.SpeakersChanged) {
      output.WriteRawTag(82);
      output.WriteMessage(SpeakersChanged);
    }
    if (messageCase_ == MessageOneofCase.RoomUpdate) {
      output.WriteRawTag(90);
      output.WriteMessage(RoomUpdate);
    }
    if (messageCase_ == MessageOneofCase.ConnectionQuality) {
      output.WriteRawTag(98);
      output.WriteMessage(ConnectionQuality);
    }
    if (messageCase_ == MessageOneofCase.StreamStateUpdate) {
      output.WriteRawTag(106);
      output.WriteMessage(StreamStateUpdate);
    }
    if (messageCase_ == MessageOneofCase.SubscribedQualityUpdate) {
      output.WriteRawTag(114);
      output.WriteMessage(SubscribedQualityUpdate);
    }
    if (messageCase_ == MessageOneofCase.SubscriptionPermissionUpdate) {
      output.WriteRawTag(122);
      output.WriteMessage(SubscriptionPermissionUpdate);
    }
    if (messageCase_ == MessageOneofCase.RefreshToken) {
      // Field 16 gives the tag 16 << 3 | 2 = 130. That is above 127, so as a varint it takes two
      // bytes: 130, which is 2 plus the continuation bit, then 1.
      output.WriteRawTag(130, 1);
      output.WriteString(RefreshToken);
    }
    if (messageCase_ == MessageOneofCase.TrackUnpublished) {
      // Field 17 gives 17 << 3 | 2 = 138, which is also split into the two varint bytes 138 and 1.
      output.WriteRawTag(138, 1);
      output.WriteMessage(TrackUnpublished);
    }
    if (messageCase_ == MessageOneofCase.Pong) {
      // Pong uses wire type 0, a varint, so its tag is 18 << 3 = 144, written as the bytes 144 and
      // 1, and the value follows as a varint.
      output.WriteRawTag(144, 1);
      output.WriteInt64(Pong);
    }
    if (_unknownFields != null) {
      // Unknown fields are written after the known ones, using the bytes they were read with.
      _unknownFields.WriteTo(output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public int CalculateSize() {
    // Must agree exactly with WriteTo, byte for byte. Fields 1 to 15 have one-byte tags, so they
    // add 1. ComputeMessageSize counts the length prefix and the body of the sub-message.
    int size = 0;
    if (messageCase_ == MessageOneofCase.Join) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(Join);
    }
    if (messageCase_ == MessageOneofCase.Answer) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(Answer);
    }
    if (messageCase_ == MessageOneofCase.Offer) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(Offer);
    }
    if (messageCase_ == MessageOneofCase.Trickle) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(Trickle);
    }
    if (messageCase_ == MessageOneofCase.Update) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(Update);
    }
    if (messageCase_ == MessageOneofCase.TrackPublished) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(TrackPublished);
    }
    if (messageCase_ == MessageOneofCase.Leave) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(Leave);
    }
    if (messageCase_ == MessageOneofCase.Mute) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(Mute);
    }
    if (messageCase_ == MessageOneofCase.SpeakersChanged) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(SpeakersChanged);
    }
    if (messageCase_ == MessageOneofCase.RoomUpdate) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(RoomUpdate);
    }
    if (messageCase_ == MessageOneofCase.ConnectionQuality) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(ConnectionQuality);
    }
    if (messageCase_ == MessageOneofCase.StreamStateUpdate) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(StreamStateUpdate);
    }
    if (messageCase_ == MessageOneofCase.SubscribedQualityUpdate) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(SubscribedQualityUpdate);
    }
    if (messageCase_ == MessageOneofCase.SubscriptionPermissionUpdate) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(SubscriptionPermissionUpdate);
    }
    if (messageCase_ == MessageOneofCase.RefreshToken) {
      // Fields 16 and above need two tag bytes, matching the two-byte WriteRawTag calls in
      // WriteTo, so these cases add 2 and not 1.
      size += 2 + pb::CodedOutputStream.ComputeStringSize(RefreshToken);
    }
    if (messageCase_ == MessageOneofCase.TrackUnpublished) {
      size += 2 + pb::CodedOutputStream.ComputeMessageSize(TrackUnpublished);
    }
    if (messageCase_ == MessageOneofCase.Pong) {
      // ComputeInt64Size returns the varint length of the value. For example, 0 takes one byte, so
      // Pong = 0 adds 3 bytes in all.
      size += 2 + pb::CodedOutputStream.ComputeInt64Size(Pong);
    }
    if (_unknownFields != null) {
      // Unknown fields add the size of their stored bytes, which matches what WriteTo emits for
      // them.
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void MergeFrom(SignalResponse other) {
    // Merging null changes nothing, not even the unknown fields.
    if (other == null) {
      return;
    }
    // Only the case of other matters here. If other is None, this message's alternative stays as
    // it is.
    switch (other.MessageCase) {
      case MessageOneofCase.Join:
        // If this message already holds Join, the getter returns it and other's fields merge into
        // it. If it holds some other alternative, the getter returns null, so a new JoinResponse
        // is made. Setting it drops the old alternative, and the new one ends up as a copy of
        // other's Join. The cases that follow work the same way.
        if (Join == null) {
          Join = new global::SelvaTo.Proto.JoinResponse();
        }
        Join.MergeFrom(other.Join);
        break;
      case MessageOneofCase.Answer:
        if (Answer == null) {
          Answer = new global::SelvaTo.Proto.SessionDescription();
        }
        Answer.MergeFrom(other.Answer);
        break;
      case MessageOneofCase.Offer:
        // An Answer held here never receives an Offer from other. Because the Offer getter returns
        // null while Answer is active, Answer is replaced instead.
        if (Offer == null) {
          Offer = new global::SelvaTo.Proto.SessionDescription();
        }
        Offer.MergeFrom(other.Offer);
        break;
      case MessageOneofCase.Trickle:
        if (Trickle == null) {
          Trickle = new global::SelvaTo.Proto.TrickleRequest();
        }
        Trickle.MergeFrom(other.Trickle);
        break;
      case MessageOneofCase.Update:
        if (Update == null) {
          Update = new global::SelvaTo.Proto.ParticipantUpdate();
        }
        Update.MergeFrom(other.Update);
        break;
      case MessageOneofCase.TrackPublished:
        if (TrackPublished == null) {
          TrackPublished = new global::SelvaTo.Proto.TrackPublishedResponse();
        }
        TrackPublished.MergeFrom(other.TrackPublished);
        break;
      case MessageOneofCase.Leave:
        if (Leave == null) {
          Leave = new global::SelvaTo.Proto.LeaveRequest();
        }
        Leave.MergeFrom(other.Leave);
        break;
      case MessageOneofCase.Mute:
        if (Mute == null) {
          Mute = new global::SelvaTo.Proto.MuteTrackRequest();
        }
        Mute.MergeFrom(other.Mute);
        break;
      case MessageOneofCase.SpeakersChanged:
        if (SpeakersChanged == null) {
          SpeakersChanged = new global::SelvaTo.Proto.SpeakersChanged();
        }
        SpeakersChanged.MergeFrom(other.SpeakersChanged);
        break;
      case MessageOneofCase.RoomUpdate:
        if (RoomUpdate == null) {
          RoomUpdate = new global::SelvaTo.Proto.RoomUpdate();
        }
        RoomUpdate.MergeFrom(other.RoomUpdate);
        break;
      case MessageOneofCase.ConnectionQuality:
        if (ConnectionQuality == null) {
          ConnectionQuality = new global::SelvaTo.Proto.ConnectionQualityUpdate();
        }
        ConnectionQuality.MergeFrom(other.ConnectionQuality);
        break;
      case MessageOneofCase.StreamStateUpdate:
        if (StreamStateUpdate == null) {
          StreamStateUpdate = new global::SelvaTo.Proto.StreamStateUpdate();
        }
        StreamStateUpdate.MergeFrom(other.StreamStateUpdate);
        break;
      case MessageOneofCase.SubscribedQualityUpdate:
        if (SubscribedQualityUpdate == null) {
          SubscribedQualityUpdate = new global::SelvaTo.Proto.SubscribedQualityUpdate();
        }
        SubscribedQualityUpdate.MergeFrom(other.SubscribedQualityUpdate);
        break;
      case MessageOneofCase.SubscriptionPermissionUpdate:
        if (SubscriptionPermissionUpdate == null) {
          SubscriptionPermissionUpdate = new global::SelvaTo.Proto.SubscriptionPermissionUpdate();
        }
        SubscriptionPermissionUpdate.MergeFrom(other.SubscriptionPermissionUpdate);
        break;
      case MessageOneofCase.RefreshToken:
        // Scalars are overwritten, not merged, so the token from other wins.
        RefreshToken = other.RefreshToken;
        break;
      case MessageOneofCase.TrackUnpublished:
        if (TrackUnpublished == null) {
          TrackUnpublished = new global::SelvaTo.Proto.TrackUnpublishedResponse();
        }
        TrackUnpublished.MergeFrom(other.TrackUnpublished);
        break;
      case MessageOneofCase.Pong:
        // The value from other overwrites whatever alternative this message held, even when that
        // value is 0.
        Pong = other.Pong;
        break;
    }

    // Unknown fields from both messages are combined, not replaced.
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void MergeFrom(pb::CodedInputStream input) {
    uint tag;
    // Reads tags until ReadTag returns 0 at the end of input. Each tag is compared as a whole, so
    // a known field number arriving with an unexpected wire type lands in the default case.
    while ((tag = input.ReadTag()) != 0) {
    switch(tag) {
        default:
          // Unrecognized tags are kept in _unknownFields instead of causing an error, so they
          // survive a later WriteTo.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
          break;
        case 10: {
          // A fresh builder is made each time. If Join is already active, its contents are merged
          // in first and the stream's bytes go on top. So repeated occurrences of field 1 merge
          // together, while a different alternative is dropped on assignment. The cases that
          // follow do the same.
          global::SelvaTo.Proto.JoinResponse subBuilder = new global::SelvaTo.Proto.JoinResponse();
          if (messageCase_ == MessageOneofCase.Join) {
            subBuilder.MergeFrom(Join);
          }
          // ReadMessage reads the length prefix and then the bytes of the sub-message into the
          // builder.
          input.ReadMessage(subBuilder);
          // Assigning the builder replaces the object held before, so an instance that callers
          // hold from before is not changed by this read.
          Join = subBuilder;
          break;
        }
        case 18: {
          global::SelvaTo.Proto.SessionDescription subBuilder = new global::SelvaTo.Proto.SessionDescription();
          if (messageCase_ == MessageOneofCase.Answer) {
            subBuilder.MergeFrom(Answer);
          }
          input.ReadMessage(subBuilder);
          Answer = subBuilder;
          break;
        }
        case 26: {
          // Tag 26 also decodes a SessionDescription but stores it as Offer. It merges with an
          // earlier value only when that value was an Offer and not an Answer.
          global::SelvaTo.Proto.SessionDescription subBuilder = new global::SelvaTo.Proto.SessionDescription();
          if (messageCase_ == MessageOneofCase.Offer) {
            subBuilder.MergeFrom(Offer);
          }
          input.ReadMessage(subBuilder);
          Offer = subBuilder;
          break;
        }
        case 34: {
          global::SelvaTo.Proto.TrickleRequest subBuilder = new global::SelvaTo.Proto.TrickleRequest();
          if (messageCase_ == MessageOneofCase.Trickle) {
            subBuilder.MergeFrom(Trickle);
          }
          input.ReadMessage(subBuilder);
          Trickle = subBuilder;
          break;
        }
        case 42: {
          global::SelvaTo.Proto.ParticipantUpdate subBuilder = new global::SelvaTo.Proto.ParticipantUpdate();
          if (messageCase_ == MessageOneofCase.Update) {
            subBuilder.MergeFrom(Update);
          }
          input.ReadMessage(subBuilder);
          Update = subBuilder;
          break;
        }
        case 50: {
          global::SelvaTo.Proto.TrackPublishedResponse subBuilder = new global::SelvaTo.Proto.TrackPublishedResponse();
          if (messageCase_ == MessageOneofCase.TrackPublished) {
            subBuilder.MergeFrom(TrackPublished);
          }
          input.ReadMessage(subBuilder);
          TrackPublished = subBuilder;
          break;
        }
        // Tag 66 is field 8. No case here uses field 7, so its tag falls to the default case.
        case 66: {
          global::SelvaTo.Proto.LeaveRequest subBuilder = new global::SelvaTo.Proto.LeaveRequest();
          if (messageCase_ == MessageOneofCase.Leave) {
            subBuilder.MergeFrom(Leave);
          }
          input.ReadMessage(subBuilder);
          Leave = subBuilder;
          break;
        }
        case 74: {
          global::SelvaTo.Proto.MuteTrackRequest subBuilder = new global::SelvaTo.Proto.MuteTrackRequest();
          if (messageCase_ == MessageOneofCase.Mute) {
            subBuilder.MergeFrom(Mute);
          }
          input.ReadMessage(subBuilder);
          Mute = subBuilder;
          break;
        }
        case 82: {
          global::SelvaTo.Proto.SpeakersChanged subBuilder = new global::SelvaTo.Proto.SpeakersChanged();
          if (messageCase_ == MessageOneofCase.SpeakersChanged) {
            subBuilder.MergeFrom(SpeakersChanged);
          }
          input.ReadMessage(subBuilder);
          SpeakersChanged = subBuilder;
          break;
        }
        case 90: {
          global::SelvaTo.Proto.RoomUpdate subBuilder = new global::SelvaTo.Proto.RoomUpdate();
          if (messageCase_ == MessageOneofCase.RoomUpdate) {
            subBuilder.MergeFrom(RoomUpdate);
          }
          input.ReadMessage(subBuilder);
          RoomUpdate = subBuilder;
          break;
        }
        case 98: {
          global::SelvaTo.Proto.ConnectionQualityUpdate subBuilder = new global::SelvaTo.Proto.ConnectionQualityUpdate();
          if (messageCase_ == MessageOneofCase.ConnectionQuality) {
            subBuilder.MergeFrom(ConnectionQuality);
          }
          input.ReadMessage(subBuilder);
          ConnectionQuality = subBuilder;
          break;
        }
        case 106: {
          global::SelvaTo.Proto.StreamStateUpdate subBuilder = new global::SelvaTo.Proto.StreamStateUpdate();
          if (messageCase_ == MessageOneofCase.StreamStateUpdate) {
            subBuilder.MergeFrom(StreamStateUpdate);
          }
          input.ReadMessage(subBuilder);
          StreamStateUpdate = subBuilder;
          break;
        }
        case 114: {
          global::SelvaTo.Proto.SubscribedQualityUpdate subBuilder = new global::SelvaTo.Proto.SubscribedQualityUpdate();
          if (messageCase_ == MessageOneofCase.SubscribedQualityUpdate) {
            subBuilder.MergeFrom(SubscribedQualityUpdate);
          }
          input.ReadMessage(subBuilder);
          SubscribedQualityUpdate = subBuilder;
          break;
        }
        case 122: {
          global::SelvaTo.Proto.SubscriptionPermissionUpdate subBuilder = new global::SelvaTo.Proto.SubscriptionPermissionUpdate();
          if (messageCase_ == MessageOneofCase.SubscriptionPermissionUpdate) {
            subBuilder.MergeFrom(SubscriptionPermissionUpdate);
          }
          input.ReadMessage(subBuilder);
          SubscriptionPermissionUpdate = subBuilder;
          break;
        }
        case 130: {
          // Only the first byte of the two-byte tag is matched here, because ReadTag returns the
          // decoded varint, 130. When the field repeats, the last string read wins.
          RefreshToken = input.ReadString();
          break;
        }
        case 138: {
          global::SelvaTo.Proto.TrackUnpublishedResponse subBuilder = new global::SelvaTo.Proto.TrackUnpublishedResponse();
          if (messageCase_ == MessageOneofCase.TrackUnpublished) {
            subBuilder.MergeFrom(TrackUnpublished);
          }
          input.ReadMessage(subBuilder);
          TrackUnpublished = subBuilder;
          break;
        }
        case 144: {
          // Tag 144 is field 18 with varint encoding. The value read last wins, and reading it
          // selects the Pong case even when it is 0.
          Pong = input.ReadInt64();
          break;
        }
      }
    }
  }

}
#endregion

}

#endregion Designer generated code
