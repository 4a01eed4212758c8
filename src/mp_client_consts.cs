/*
 * Holds a -999 sentinel named None and two packet kinds, SEND and REPLY.
 */
using UnityEngine;

public class mp_client_consts : MonoBehaviour
{
    public enum special_packet_data
    {
        None = -999
    }

    public enum packet_types
    {
        SEND,
        REPLY
    }
}
