using System;
using System.Collections.Generic;
using Tizen;

namespace SmartView
{

    /// <summary>
    /// A class to manage a Client List.
    /// </summary>
    public class Clients
    {

        /// <summary>
        /// One checker is shared by every Clients instance, and the constructor calls it on each
        /// use.
        /// </summary>
        static private PrivilegeUtil privTest = new PrivilegeUtil();
        private const string LogTag = "smartviewsdk-api";

        private string myClientId = null;
        private Client host = null;
        private Client myClient = null;

        private Dictionary<string, Client> clients = new Dictionary<string, Client>();

        private Channel channel;

        /// <summary>
        /// A class to manage a Client List. 
        /// </summary>
        /// <param name="ch"> Channel object. </param>

        public Clients(Channel ch)
        {
            try
            {
                
                privTest.PrivilegeChecker();
                this.channel = ch;

            }
            catch (MethodAccessException e)
            {
                Log.Fatal(LogTag, "MethodAccessException , Access Denied for Method");
                throw e;
            }
        }
        /// <summary>
        /// Get Client from clientId
        /// </summary>
        /// <param name="clientId">The Id string to get client.</param>
        /// <returns>Client object</returns>
        public Client Get(string clientId)
        {
            Client client;
            // An unknown id returns null instead of throwing. A null id still throws, from the
            // dictionary lookup.
            clients.TryGetValue(clientId, out client);
            return client;
        }
        /// <summary>
        /// Get host client
        /// </summary>
        /// <returns>Client object</returns>
        public Client GetHost()
        {
            // The host is cached after the first match. Remove does not clear this cache,
            // so it can outlive the host's entry.
            if (host == null)
            {
                // Only the first client flagged as host is taken, in dictionary enumeration order.
                foreach (Client i in clients.Values)
                {
                    if (i.Host)
                    {
                        host = i;
                        break;
                    }
                }
            }
            return host;
        }

        /// <summary>
        /// Get my Client
        /// </summary>
        /// <returns>Client object</returns>
        public Client Me()
        {
            if (myClientId != null)
            {
                Client cli = Get(myClientId);
                // Equals is reference equality here, because Client does not override it. The
                // cached client is replaced only by a different instance stored under the same id.
                if (cli != null && !cli.Equals(myClient))
                {
                    myClient = cli;
                }
            }

            return myClient;
        }

        /// <summary>
        /// Check if it is me
        /// </summary>
        /// <param name="client">Client object</param>
        /// <returns>True if it is mine, False otherwise</returns>
        public bool IsMe(Client client)
        {
            // This throws if client is null. It returns false whenever no id has been set.
            return client.Id.Equals(myClientId);
        }

        /// <summary>
        /// Size of the clients
        /// </summary>
        /// <returns>Client size</returns>
        public int Size()
        {
            return clients.Count;
        }

        /// <summary>
        /// The id is stored even when no matching client is present yet. In that case Me() picks up
        /// the client later, once it has been added.
        /// </summary>
        public void SetMyClientId(string clientId)
        {
            this.myClientId = clientId;
            Client cli = Get(myClientId);
            if (cli != null)
            {
                myClient = cli;
            }
        }

        /// <summary>
        /// Reset clears myClient and host along with the list, so Me() and GetHost() return no
        /// clients from before the reset.
        /// </summary>
        public void Reset()
        {
            myClientId = null;
            myClient = null;
            host = null;
            clients.Clear();
        }

        public void Add(List<Client> clientList)
        {
            foreach (Client client in clientList)
            {
                // If one add in the batch throws, the clients added before it stay in the list.
                Add(client);
            }
        }

        public void Add(Client client)
        {
            // Dictionary.Add throws ArgumentException when the id already exists. Adding the same
            // client twice is an error.
            clients.Add(client.Id, client);
        }

        public void Remove(Client client)
        {
            // Removing an id that is not present does nothing.
            clients.Remove(client.Id);
        }
    }
}
