// Stand-in for the game's backend server (device check, code redemption, reward claims, prize-drop sweepstake): an in-process server that keeps what it is sent and answers from it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Services
{
    /// <summary>
    /// The server the game's BackendCommunication talks to, reached by plain calls in the same
    /// process. Each request throws IOException while Reachable is false, as a request without a
    /// connection would fail. State lives in memory until Reset; calls may come from any thread.
    /// </summary>
    public static class BackendServer
    {
        /// <summary>
        /// The server's answer to one request: Ok, or an error shortcode and message.
        /// </summary>
        public class Answer
        {
            public readonly bool Ok;
            public readonly string ErrorShortcode;
            public readonly string ErrorMessage;
            /// <summary>
            /// For a redeemed code: the product the code was issued for.
            /// </summary>
            public readonly int ProductIndex;

            public Answer(bool ok, string errorShortcode, string errorMessage, int productIndex)
            {
                Ok = ok;
                ErrorShortcode = errorShortcode;
                ErrorMessage = errorMessage;
                ProductIndex = productIndex;
            }

            public override string ToString()
            {
                return Ok ? "OK" : string.Format("{0}: {1}", ErrorShortcode, ErrorMessage);
            }
        }

        /// <summary>
        /// One prize-drop entry the server accepted.
        /// </summary>
        public class SweepstakeEntry
        {
            public readonly int DropNumber;
            public readonly string DeviceId;
            public readonly string UserName;
            public readonly string Email;
            public readonly int Age;

            public SweepstakeEntry(int dropNumber, string deviceId, string userName, string email, int age)
            {
                DropNumber = dropNumber;
                DeviceId = deviceId;
                UserName = userName;
                Email = email;
                Age = age;
            }
        }

        /// <summary>
        /// One reward claim the server accepted: a product code or an earned token, and where to
        /// send the reward.
        /// </summary>
        public class Claim
        {
            public readonly string DeviceId;
            public readonly bool IsCode;
            public readonly string CodeOrToken;
            public readonly string UserName;
            public readonly string Email;

            public Claim(string deviceId, bool isCode, string codeOrToken, string userName, string email)
            {
                DeviceId = deviceId;
                IsCode = isCode;
                CodeOrToken = codeOrToken;
                UserName = userName;
                Email = email;
            }
        }

        static readonly object s_Lock = new object();
        static readonly Dictionary<string, int> s_DeviceChecks = new Dictionary<string, int>();
        static readonly Dictionary<string, int> s_IssuedCodes = new Dictionary<string, int>();
        static readonly Dictionary<string, string> s_RedeemedCodes = new Dictionary<string, string>();
        static readonly List<SweepstakeEntry> s_Entries = new List<SweepstakeEntry>();
        static readonly List<Claim> s_Claims = new List<Claim>();
        static volatile bool s_Reachable = true;

        /// <summary>
        /// Stand-in only: false makes every request fail as if there were no connection.
        /// </summary>
        public static bool Reachable
        {
            get { return s_Reachable; }
            set { s_Reachable = value; }
        }

        /// <summary>
        /// Stand-in only: the most claims one email may make; 0 means no limit.
        /// </summary>
        public static int ClaimLimitPerEmail { get; set; }

        /// <summary>
        /// Stand-in only: makes a product code valid, as printing it on a pack would. Dashes,
        /// spaces and letter case do not matter.
        /// </summary>
        public static void IssueCode(string code, int productIndex = 0)
        {
            lock (s_Lock)
            {
                s_IssuedCodes[Normalise(code)] = productIndex;
            }
        }

        /// <summary>
        /// Stand-in only: forgets everything the server was sent or issued and makes it reachable.
        /// </summary>
        public static void Reset()
        {
            lock (s_Lock)
            {
                s_DeviceChecks.Clear();
                s_IssuedCodes.Clear();
                s_RedeemedCodes.Clear();
                s_Entries.Clear();
                s_Claims.Clear();
                ClaimLimitPerEmail = 0;
                s_Reachable = true;
            }
        }

        /// <summary>
        /// Stand-in only: how many device checks each device id has sent.
        /// </summary>
        public static IDictionary<string, int> DeviceChecks
        {
            get { lock (s_Lock) { return new Dictionary<string, int>(s_DeviceChecks); } }
        }

        /// <summary>
        /// Stand-in only: each redeemed code (normalised) and the device that redeemed it.
        /// </summary>
        public static IDictionary<string, string> RedeemedCodes
        {
            get { lock (s_Lock) { return new Dictionary<string, string>(s_RedeemedCodes); } }
        }

        /// <summary>
        /// Stand-in only: accepted prize-drop entries, oldest first.
        /// </summary>
        public static IList<SweepstakeEntry> SweepstakeEntries
        {
            get { lock (s_Lock) { return s_Entries.ToArray(); } }
        }

        /// <summary>
        /// Stand-in only: accepted reward claims, oldest first.
        /// </summary>
        public static IList<Claim> Claims
        {
            get { lock (s_Lock) { return s_Claims.ToArray(); } }
        }

        /// <summary>
        /// Answers Ok when the server can be reached.
        /// </summary>
        public static Answer Ping()
        {
            Connect();
            return Success();
        }

        /// <summary>
        /// Registers the device id and counts its checks.
        /// </summary>
        public static Answer CheckDevice(string deviceId)
        {
            Connect();
            if (string.IsNullOrEmpty(deviceId))
            {
                return Error("BADREQUEST", "Missing device id");
            }
            lock (s_Lock)
            {
                int checks;
                s_DeviceChecks.TryGetValue(deviceId, out checks);
                s_DeviceChecks[deviceId] = checks + 1;
            }
            return Success();
        }

        /// <summary>
        /// Redeems an issued code for a device. A code is good for one device only; the same device
        /// may redeem it again.
        /// </summary>
        public static Answer RedeemCode(string deviceId, string code)
        {
            Connect();
            string key = Normalise(code);
            lock (s_Lock)
            {
                int productIndex;
                if (!s_IssuedCodes.TryGetValue(key, out productIndex))
                {
                    return Error("CODEINVALID", "This code is not valid");
                }
                string owner;
                if (s_RedeemedCodes.TryGetValue(key, out owner) && owner != deviceId)
                {
                    return Error("CODEUSED", "This code has already been used");
                }
                s_RedeemedCodes[key] = deviceId;
                return new Answer(true, null, null, productIndex);
            }
        }

        /// <summary>
        /// Claims the reward of a code (issued, and not redeemed by another device) or of an earned
        /// token. Each code is claimed once; each token once per email.
        /// </summary>
        public static Answer ClaimReward(string deviceId, bool isCode, string codeOrToken, string userName, string email)
        {
            Connect();
            if (string.IsNullOrEmpty(codeOrToken))
            {
                return Error("BADREQUEST", "There is no reward to claim");
            }
            if (string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(email))
            {
                return Error("BADREQUEST", "Name and email are required");
            }
            lock (s_Lock)
            {
                string key = isCode ? Normalise(codeOrToken) : codeOrToken;
                if (isCode)
                {
                    string owner;
                    if (!s_IssuedCodes.ContainsKey(key))
                    {
                        return Error("CODEINVALID", "This code is not valid");
                    }
                    if (s_RedeemedCodes.TryGetValue(key, out owner) && owner != deviceId)
                    {
                        return Error("CODEUSED", "This code has already been used");
                    }
                    if (s_Claims.Any(c => c.IsCode && Normalise(c.CodeOrToken) == key))
                    {
                        return Error("CLAIMED", "This reward has already been claimed");
                    }
                    s_RedeemedCodes[key] = deviceId;
                }
                else if (s_Claims.Any(c => !c.IsCode && c.CodeOrToken == key && SameEmail(c.Email, email)))
                {
                    return Error("CLAIMED", "This reward has already been claimed");
                }
                if (ClaimLimitPerEmail > 0 && s_Claims.Count(c => SameEmail(c.Email, email)) >= ClaimLimitPerEmail)
                {
                    return Error("ACCOUNTLIMIT", "This account has reached its limit of rewards");
                }
                s_Claims.Add(new Claim(deviceId, isCode, codeOrToken, userName, email));
            }
            return Success();
        }

        /// <summary>
        /// Enters a player into a prize drop. One entry per drop for each email and each device;
        /// a second one answers SWEEPENTERED.
        /// </summary>
        public static Answer EnterSweepstake(int dropNumber, string deviceId, string userName, string email, int age)
        {
            Connect();
            if (string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(email))
            {
                return Error("BADREQUEST", "Name and email are required");
            }
            lock (s_Lock)
            {
                if (s_Entries.Any(e => e.DropNumber == dropNumber && (SameEmail(e.Email, email) || e.DeviceId == deviceId)))
                {
                    return Error("SWEEPENTERED", "You have already entered this prize drop");
                }
                s_Entries.Add(new SweepstakeEntry(dropNumber, deviceId, userName, email, age));
            }
            return Success();
        }

        static void Connect()
        {
            if (!s_Reachable)
            {
                throw new IOException("Could not connect to the backend server");
            }
        }

        static Answer Success()
        {
            return new Answer(true, null, null, 0);
        }

        static Answer Error(string shortcode, string message)
        {
            return new Answer(false, shortcode, message, 0);
        }

        static bool SameEmail(string a, string b)
        {
            return string.Equals(a.Trim(), b.Trim(), StringComparison.OrdinalIgnoreCase);
        }

        static string Normalise(string code)
        {
            if (code == null)
            {
                return string.Empty;
            }
            return new string(code.Where(c => c != '-' && !char.IsWhiteSpace(c)).ToArray()).ToUpperInvariant();
        }
    }
}
