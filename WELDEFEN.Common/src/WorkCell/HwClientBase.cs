/*
 * Base for a named messaging client. Each instance creates one Client named from the product name,
 * the given name and ".client", and that client talks on a topic. Callers connect with
 * ConnectAsync or TryConnectAsync and read IsConnected. Dispose disconnects and releases the
 * client once. A one-slot semaphore is available to subclasses.
 */
using LotusAPI.OS;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace WELDEFEN.Common.WorkCell
{
    public class HwClientBase : IDisposable
    {
        private bool disposed;

        public string Name { get; set; }
        public string Topic { get; set; }

        protected SemaphoreSlim _semaphore = new SemaphoreSlim(1, 1);
        protected Client _client = null;

        public HwClientBase(string name, string topic)
        {
            Name = Application.ProductName + "." + name + ".client";
            Topic = topic;
            _client = new Client(Name, topic);
        }
        public HwClientBase(string name)
        {
            Name = Application.ProductName  + "." + name + ".client";
            // The default topic is derived from the name: name "laser" gives topic "/laser/server"
            // and client name "<product>.laser.client".
            Topic = "/" + name + "/server";
            _client = new Client(Name, Topic);
        }

        public bool IsConnected => _client?.IsConnected ?? false;

        public async Task<bool> ConnectAsync(int timeout_ms)
        {
            if (_client == null) return false;
            return await _client.ConnectAsync(timeout_ms).ConfigureAwait(false);
        }

        public void Disconnect() => _client?.Disconnect();
        /// <summary>
        /// A connect is attempted only when not already connected, and its return value is ignored.
        /// The result is read back from IsConnected afterwards.
        /// </summary>
        public async Task<bool> TryConnectAsync(int timeout_ms = 1000)
        {
            if (!IsConnected) await ConnectAsync(timeout_ms).ConfigureAwait(false);
            return await Task.FromResult(IsConnected);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    _client?.Disconnect();
                    _client?.Dispose();
                }
                this.disposed = true;
            }
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
