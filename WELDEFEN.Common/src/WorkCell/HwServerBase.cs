/*
 * Abstract base for a hardware server whose name, description, status and uptime appear by
 * category in a property grid. Subclasses implement Init, Start and Stop and may hold a Server,
 * which Dispose stops and disposes. Read and Write persist only Name and Description as JSON, and
 * ShowDebug is skipped.
 */
using LotusAPI;
using LotusAPI.OS;
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace WELDEFEN.Common.WorkCell
{
    public abstract class HwServerBase : IJsonSerializable
    {
        protected bool disposing;

        public Server Server { get; set; } = null;

        [Category("General")]
        public string Name { get; set; } = "";
        [Category("General")]
        public string Description { get; set; } = "";
        [Category("Debug")]
        [JsonSkip]
        public bool ShowDebug { get; set; } = false;

        /// <summary>
        /// Set at construction, so UpTime counts from then and not from Start unless a subclass
        /// resets it.
        /// </summary>
        protected DateTime _startTime = DateTime.Now;
        [Category("Status")]
        public ServerStatusEnum Status { get; protected set; } = ServerStatusEnum.Unitialized;
        [Category("Status")]
        public TimeSpan UpTime => DateTime.Now - _startTime;
        [Category("Status")]
        public virtual bool IsConnected => false;

        protected HwServerBase() { }
        public abstract void Init();

        public abstract void Start();

        public abstract void Stop();

        public virtual void Read(Json node)
        {
            // Missing keys fall back to empty strings, which ToString then shows as NONAME.
            Name = node["Name"].GetString("");
            Description = node["Description"].GetString("");
        }

        public virtual void Write(Json node)
        {
            node["Name"] = Name;
            node["Description"] = Description.ToString();
        }

        public override string ToString()
        {
            // Example: Name "Cam1" with Description "left" gives "Cam1(left)". A blank Description
            // gives "Cam1", and a blank or whitespace Name gives "NONAME".
            return Name.Trim() == "" ? "NONAME" : Name + (Description.Trim()!="" ? "(" + Description + ")" : "");
        }
        /// <summary>
        /// The disposing field records that disposal already ran, so repeated calls do not stop or
        /// dispose the server again.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposing)
            {
                if (disposing)
                {
                    Server?.Stop();
                    Server?.Dispose();
                    Status = ServerStatusEnum.Disposed;
                }
                this.disposing = true;
            }
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
