/*
 * Kinds of voice session, numbered from 1, so MultiFriend is 5.
 */
using ProtoBuf;

namespace Dratavo.Voice.Enums
{
    public enum VoiceInstanceType
    {
        AdHoc = 1,
        AutoMatch,
        Friend,
        Group,
        MultiFriend
    }
}
