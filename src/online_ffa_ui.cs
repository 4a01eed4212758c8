/*
 * Runs the online free-for-all tab: quick join sweeps a LAN range for a host over UDP, host enters
 * the lobby as host, and a third button opens the tutorial. Quick join opens a static socket on
 * globalvars.mp_port, starts a listener, then sends a probe to every address in the range. The
 * listener answers probes from other machines with a reply, and the first reply it gets stores the
 * sender's address in globalvars.mp_lan_ip and loads the lobby.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Newtonsoft.Json;
using Debug = UnityEngine.Debug;

public class online_ffa_ui : MonoBehaviour
{
    public Button QuickJoin;
    public Button Host;
    public Button ShowTutorial;
    public Toggle Lan;

    // Opened by the first sweep on a LAN tab and closed when the tab is destroyed, so leaving the
    // menu frees the port and the next sweep opens it again.
    static UdpClient udpServer;
    static IPEndPoint remoteEndPoint;

    private string username;

    void Start()
    {
        Debug.Log(1);
        // The stored string "null" is the missing marker, so a saved name of exactly null is
        // replaced too.
        if (PlayerPrefs.GetString("username", "null") == "null")
        {
            Debug.Log(2);
            // The suffix is the game time in whole seconds.
            int result = (int)Time.time;
            PlayerPrefs.SetString("username", string.Format("{0}_{1}", Environment.UserName, result));
            Debug.Log(3);
        }
        username = PlayerPrefs.GetString("username");
        QuickJoin.onClick.AddListener(delegate
        {
            ButtonClicked(1);
        });
        Host.onClick.AddListener(delegate
        {
            ButtonClicked(2);
        });
        ShowTutorial.onClick.AddListener(delegate
        {
            ButtonClicked(3);
        });
    }
    private void ButtonClicked(int type)
    {
        switch (type)
        {
            case 1:
                // Reuses the socket across clicks; it binds the shared game port, so a peer's
                // probes and replies reach it.
                udpServer ??= new UdpClient(globalvars.mp_port);
                // Started here on the main thread, so each received packet is handled back on it,
                // where the lobby scene can be loaded.
                _ = ListenForUdpPackets(username);
                // SendBroadcastPackets is async void, so this returns at once while the sweep runs
                // on across frames.
                SendBroadcastPackets(username);
                break;
            case 2:
                // Stores the literal "host" where quick join would store a found address.
                globalvars.mp_lan_ip = "host";
                SceneManager.LoadScene(scenes.MP_LOBBY);
                break;
            case 3:
                // UseShellExecute lets the path open with its default handler rather than only as
                // an executable.
                Process.Start(new ProcessStartInfo(globalvars.mp_tutorial_path) { UseShellExecute = true });
                break;
            default:
                break;
        }

    }
    private static async Task ListenForUdpPackets(string username)
    {
        // A packet that fails (a malformed one, or a reset from a probed address) is logged and the
        // listening goes on, until leaving the tab closes the socket.
        while (udpServer != null)
        {
            try
            {
                var result = await udpServer.ReceiveAsync();
                // This machine's own probe comes back from its own port on one of its own
                // addresses: it is no host, and gets no reply.
                if (result.RemoteEndPoint.Port == globalvars.mp_port && (IPAddress.IsLoopback(result.RemoteEndPoint.Address) ||
                    NetworkInterface.GetAllNetworkInterfaces().Any(n => n.GetIPProperties().UnicastAddresses.Any(u => u.Address.Equals(result.RemoteEndPoint.Address)))))
                {
                    continue;
                }
                byte[] receivedBytes = result.Buffer;
                string receivedString = Encoding.ASCII.GetString(receivedBytes);
                var recievedpacket = JsonConvert.DeserializeObject<jsonpacket>(receivedString);
                // Type 1 is a reply to this machine's probe; any other type, whatever
                // areyoutheretest holds, is treated as a probe and answered.
                if (recievedpacket.type == 1)
                {
                    //found ip!
                    globalvars.mp_lan_ip = result.RemoteEndPoint.Address.ToString();
                    // The first reply to arrive decides the host.
                    SceneManager.LoadScene(scenes.MP_LOBBY);
                } else
                {
                    // The reply goes to the probe's source endpoint and carries that endpoint as
                    // its ip field; the -999 fields match
                    // mp_client_consts.special_packet_data.None.
                    jsonpacket spacket = new();

                    spacket.ip = string.Format("{0}", result.RemoteEndPoint); 
                    spacket.type = 1;
                    spacket.username = username;

                    spacket.playerx = -999;
                    spacket.playery = -999;
                    spacket.playerz = -999;

                    spacket.gunposx = -999;
                    spacket.gunposy = -999;
                    spacket.gunposz = -999;

                    spacket.gunrotx = -999;
                    spacket.gunroty = -999;
                    spacket.gunrotz = -999;

                    spacket.isingame = false;

                    // Encoded as ASCII to match the decoding above; characters outside ASCII
                    // become '?'.
                    string sendingstring = JsonConvert.SerializeObject(spacket);

                    byte[] data = System.Text.Encoding.ASCII.GetBytes(sendingstring);
                    await udpServer.SendAsync(data, data.Length, result.RemoteEndPoint);
                }
            }
            catch (Exception ex)
            {
                Debug.LogError("Error receiving UDP packet " + ex.Message);
            }
        }
    }

    async void SendBroadcastPackets(string username)
    {

        for (int octet3 = 0; octet3 < 256; octet3++)
        {
            for (int octet4 = 0; octet4 < 256; octet4++)
            {
                if (IPAddress.TryParse(string.Format("{0}.{1}.{2}", globalvars.mp_lan_range, octet3, octet4), out IPAddress ip))
                {
                    // Sends are awaited one at a time, and remoteEndPoint is overwritten on each
                    // pass, so it holds the address last probed.
                    remoteEndPoint = new IPEndPoint(ip, globalvars.mp_port);
                    
                    jsonpacket packet = new();

                    packet.ip = string.Format("{0}", remoteEndPoint);
                    packet.type = 0;
                    packet.username = username;

                    packet.playerx = -999;
                    packet.playery = -999;
                    packet.playerz = -999;

                    packet.gunposx = -999;
                    packet.gunposy = -999;
                    packet.gunposz = -999;

                    packet.gunrotx = -999;
                    packet.gunroty = -999;
                    packet.gunrotz = -999;

                    packet.isingame = false;

                    packet.areyoutheretest = true;

                    string sendingstring = JsonConvert.SerializeObject(packet);

                    byte[] data = System.Text.Encoding.ASCII.GetBytes(sendingstring);

                    try
                    {
                        // A failed send is logged and the sweep moves on to the next address.
                        await udpServer.SendAsync(data, data.Length, remoteEndPoint);
                    }
                    catch
                    {
                        Debug.LogError("Error sending UDP packet");
                    }
                }
            }
        }
    }

    void OnDestroy()
    {
        udpServer?.Close();
        udpServer = null;
    }

    /// <summary>
    /// Newtonsoft serializes these property names as the JSON keys, so renaming one changes the
    /// wire format every peer must share.
    /// </summary>
    public class jsonpacket
    {
        public string ip { get; set; }
        public int type { get; set; }
        public string username { get; set; }

        public double playerx { get; set; }
        public double playery { get; set; }
        public double playerz { get; set; }

        public double gunposx { get; set; }
        public double gunposy { get; set; }
        public double gunposz { get; set; }

        public double gunrotx { get; set; }
        public double gunroty { get; set; }
        public double gunrotz { get; set; }

        public bool isingame { get; set; }

        public bool areyoutheretest { get; set; }
    }
}
