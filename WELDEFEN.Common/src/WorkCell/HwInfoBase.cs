/*
 * Abstract base for a hardware item that carries a name and description, saves and loads them
 * through Json Read/Write, and formats them in ToString. Subclasses supply Init, Start and Stop.
 */
using LotusAPI;
using System;
using System.Text;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace WELDEFEN.Common.WorkCell
{    
    public abstract class HwInfoBase : IJsonSerializable
    {        
        [Category("General")]
        public string Name { get; set; } = "";
        [Category("General")]
        public string Description { get; set; } = "";

        [Category("Debug")]
        [JsonSkip]
        public bool ShowDebug { get; set; }
        public abstract void Init();
        public abstract void Start();
        public abstract void Stop();
        //-----------------------------------------
        public virtual void Read(Json node)
        {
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
            // A whitespace-only name counts as empty. For example, Name "Cam1" with Description ""
            // gives "Cam1", and with Description "top" it gives "Cam1(top)".
            if (Name.Trim() == "")
                return "NONAME";
            return Name + (Description.Trim() != "" ? $"({Description})" : "");
        }
    }
}
