using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using UnityEngine;

namespace MyFleet
{
    /// <summary>
    /// Network time, so that flight times do not follow the device clock. NtpTime asks the NTP server named by
    /// timeServer and port; once it answers, now runs on with real time.
    /// </summary>
    public class OnlineTimeManager : MonoBehaviour
    {
        public static OnlineTimeManager instance;

        public string timeServer = "127.0.0.1";
        public int port = 123;

        public DateTime now;

        private Task<DateTime> request;

        public bool TimeLoaded { get; private set; }

        void Awake()
        {
            instance = this;
            NtpTime();
        }

        void Update()
        {
            now = now.AddSeconds(Time.unscaledDeltaTime);
            if (request != null && request.IsCompleted)
            {
                if (request.Status == TaskStatus.RanToCompletion)
                {
                    now = request.Result;
                    TimeLoaded = true;
                }
                request = null;
            }
        }

        /// <summary>
        /// Asks again; an earlier request that has not answered is dropped.
        /// </summary>
        public void NtpTime()
        {
            request = Task.Run(() => Ask(timeServer, port));
        }

        static DateTime Ask(string server, int port)
        {
            using (var udp = new UdpClient())
            {
                udp.Client.ReceiveTimeout = 3000;
                byte[] data = new byte[48];
                // Version 3, client mode.
                data[0] = 0x1B;
                udp.Send(data, data.Length, server, port);
                var from = new IPEndPoint(IPAddress.Any, 0);
                data = udp.Receive(ref from);
                // The transmit time: seconds since 1900 and a binary fraction, both big-endian.
                ulong seconds = (ulong)data[40] << 24 | (ulong)data[41] << 16 | (ulong)data[42] << 8 | data[43];
                ulong fraction = (ulong)data[44] << 24 | (ulong)data[45] << 16 | (ulong)data[46] << 8 | data[47];
                return new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds(seconds * 1000 + fraction * 1000 / 0x100000000UL);
            }
        }
    }
}
