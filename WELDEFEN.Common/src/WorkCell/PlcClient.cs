/*
 * Gives asynchronous access to a remote PLC service over a JSON request/response channel. It sets,
 * pulses, toggles and clears digital outputs, reads and writes named data blocks and fetches the
 * pin map. Every command method follows the same sequence: take the shared semaphore within
 * timeout_ms or throw TimeoutException, connect, send one named JsonRequest, turn a failed reply
 * into an exception through JsonResponse.ThrowIfFailed, and release the semaphore in finally.
 * Because the semaphore and client come from the base class, calls on one instance run one at a
 * time, and the Enum overloads only convert the name and defer to the string overloads. A separate
 * UITypeEditor opens a modal settings dialog for a PLC object in a property grid.
 */
using LotusAPI;
using LotusAPI.HW;
using LotusAPI.OS;
using LotusAPI.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Threading.Tasks;
using WinFormsUI.Docking;

namespace WELDEFEN.Common.WorkCell {
    public class PlcClient : HwClientBase {
        /// <summary>
        /// Holds the last map returned by GetPinMap and stays null until that call succeeds once; a
        /// failed call leaves the previous value in place because the assignment comes after
        /// ThrowIfFailed.
        /// </summary>
        public PinMap PinMap { get; private set; } = null;

        public PlcClient(string name) : base(name) {
        }
        /// <summary>
        /// Addresses the output by position: the request carries an Index field, where the string
        /// overload sends a Name field instead.
        /// </summary>
        public async Task SetDOBit(int index, bool value, int timeout_ms = 1000) {
            // Waiting for the lock, connecting and sending each get the full timeout_ms on their
            // own, so one call can take longer than timeout_ms overall; a TimeoutException here
            // means another call on this instance still held the lock.
            if (!await _semaphore.WaitAsync(timeout_ms).ConfigureAwait(false)) throw new TimeoutException($"{Name} is busy");
            try {
                Logger.Log($"{Name}.SetDOBit({index},{value})");
                await TryConnectAsync(timeout_ms).ConfigureAwait(false);
                var request = new JsonRequest("SetDOBit");
                request.Set("Index", index);
                request.Set("Value", value);
                // The reply is checked inside try, so a failed command reaches the caller as an
                // exception while the finally block still frees the semaphore.
                var response = await _client.SendAsync(request, timeout_ms).ConfigureAwait(false);
                JsonResponse.ThrowIfFailed(response);
            }
            finally {
                // Released in finally so an exception from connecting, sending or a failed reply
                // never leaves the client locked for later calls.
                _semaphore.Release();
            }
        }

        /// <summary>
        /// Only converts the enum member to its name string; it does not take the semaphore itself,
        /// so the single acquire happens in the string overload.
        /// </summary>
        public async Task SetDOBit(Enum name, bool value, int timeout_ms = 1000) {
            await SetDOBit(name.ToString(), value, timeout_ms);
        }
        public async Task SetDOBit(string name, bool value, int timeout_ms = 1000) {
            if (!await _semaphore.WaitAsync(timeout_ms).ConfigureAwait(false)) throw new TimeoutException($"{Name} is busy");
            try {
                Logger.Log($"{Name}.SetDOBit({name},{value})");
                await TryConnectAsync(timeout_ms).ConfigureAwait(false);
                var request = new JsonRequest("SetDOBit");
                request.Set("Name", name);
                request.Set("Value", value);
                var response = await _client.SendAsync(request, timeout_ms).ConfigureAwait(false);
                JsonResponse.ThrowIfFailed(response);
            }
            finally {
                _semaphore.Release();
            }
        }


        /// <summary>
        /// No local waiting for the pulse width is done here: pulse_width_ms goes out as the
        /// PulseWidth field and the method returns as soon as the reply is checked.
        /// </summary>
        public async Task PulseDOBit(int index, int pulse_width_ms, int timeout_ms = 1000) {
            if (!await _semaphore.WaitAsync(timeout_ms).ConfigureAwait(false)) throw new TimeoutException($"{Name} is busy");
            try {
                Logger.Log($"{Name}.PulseDOBit({index},{pulse_width_ms})");
                await TryConnectAsync(timeout_ms).ConfigureAwait(false);
                var request = new JsonRequest("PulseDOBit");
                request.Set("Index", index);
                request.Set("PulseWidth", pulse_width_ms);
                var response = await _client.SendAsync(request, timeout_ms).ConfigureAwait(false);
                JsonResponse.ThrowIfFailed(response);
            }
            finally {
                _semaphore.Release();
            }
        }

        /// <summary>
        /// Same name conversion as the other enum wrappers; locking happens once, in the string
        /// overload.
        /// </summary>
        public async Task PulseDOBit(Enum name, int pulse_width_ms, int timeout_ms = 1000) {
            await PulseDOBit(name.ToString(), pulse_width_ms, timeout_ms);
        }
        public async Task PulseDOBit(string name, int pulse_width_ms, int timeout_ms = 1000) {
            if (!await _semaphore.WaitAsync(timeout_ms).ConfigureAwait(false)) throw new TimeoutException($"{Name} is busy");
            try {
                Logger.Log($"{Name}.PulseDOBit({name},{pulse_width_ms})");
                await TryConnectAsync(timeout_ms).ConfigureAwait(false);
                var request = new JsonRequest("PulseDOBit");
                request.Set("Name", name);
                request.Set("PulseWidth", pulse_width_ms);
                var response = await _client.SendAsync(request, timeout_ms).ConfigureAwait(false);
                JsonResponse.ThrowIfFailed(response);
            }
            finally {
                _semaphore.Release();
            }
        }

        /// <summary>
        /// Sends one 32-bit value in a single request; the log formats it with X8, e.g. 5 appears
        /// as 0x00000005.
        /// </summary>
        public async Task SetDO(uint value, int timeout_ms = 1000) {
            if (!await _semaphore.WaitAsync(timeout_ms).ConfigureAwait(false)) throw new TimeoutException($"{Name} is busy");
            try {
                Logger.Log($"{Name}.SetDO(0x{value:X8})");
                await TryConnectAsync(timeout_ms).ConfigureAwait(false);
                var request = new JsonRequest("SetDO");
                request.Set("Value", value);
                var response = await _client.SendAsync(request, timeout_ms).ConfigureAwait(false);
                JsonResponse.ThrowIfFailed(response);
            }
            finally {
                _semaphore.Release();
            }
        }

        /// <summary>
        /// The request carries only the ClearDO command name and no fields.
        /// </summary>
        public async Task ClearDO(int timeout_ms = 1000) {
            if (!await _semaphore.WaitAsync(timeout_ms).ConfigureAwait(false)) throw new TimeoutException($"{Name} is busy");
            try {
                Logger.Log($"{Name}.ClearDO()");
                await TryConnectAsync(timeout_ms).ConfigureAwait(false);
                var request = new JsonRequest("ClearDO");
                var response = await _client.SendAsync(request, timeout_ms).ConfigureAwait(false);
                JsonResponse.ThrowIfFailed(response);
            }
            finally {
                _semaphore.Release();
            }
        }

        /// <summary>
        /// names is projected with ToString before any lock is taken, so a null list throws
        /// ArgumentNullException from Select without touching the semaphore.
        /// </summary>
        public async Task ClearDOBits(List<Enum> names, int timeout_ms = 3000) {
            await ClearDOBits(names.Select(x => x.ToString()).ToList(), timeout_ms);
        }
        /// <summary>
        /// Unlike the single-bit methods this one writes no log line and defaults to a 3000 ms
        /// timeout.
        /// </summary>
        public async Task ClearDOBits(List<string> names, int timeout_ms = 3000) {
            if (!await _semaphore.WaitAsync(timeout_ms).ConfigureAwait(false)) throw new TimeoutException($"{Name} is busy");
            try {
                await TryConnectAsync(timeout_ms).ConfigureAwait(false);
                var request = new JsonRequest("ClearDOBits");
                // All names travel in one semicolon-joined field, e.g. ["A", "B"] becomes "A;B";
                // an empty list sends an empty string, and a null list makes string.Join throw
                // inside try, so the lock is still released.
                request.Set("Names", string.Join(";", names));
                var response = await _client.SendAsync(request, timeout_ms).ConfigureAwait(false);
                JsonResponse.ThrowIfFailed(response);
            }
            finally {
                _semaphore.Release();
            }
        }

        /// <summary>
        /// Returns the bit state taken from the reply's Value field, which is read only after
        /// ThrowIfFailed has accepted the response.
        /// </summary>
        public async Task<bool> ToggleDOBit(int index, int timeout_ms = 1000) {
            if (!await _semaphore.WaitAsync(timeout_ms).ConfigureAwait(false)) throw new TimeoutException($"{Name} is busy");
            try {
                await TryConnectAsync(timeout_ms).ConfigureAwait(false);
                var request = new JsonRequest("ToggleDOBit");
                request.Set("Index", index);
                var response = await _client.SendAsync(request, timeout_ms).ConfigureAwait(false);
                JsonResponse.ThrowIfFailed(response);
                bool value = response.Get<bool>("Value");
                return value;
            }
            finally {
                _semaphore.Release();
            }
        }

        /// <summary>
        /// Unlike the string and int overloads this wrapper returns no value, so a caller that
        /// needs the bit's new state must call the string overload directly.
        /// </summary>
        public async Task ToggleDOBit(Enum name, int timeout_ms = 1000) {
            await ToggleDOBit(name.ToString(), timeout_ms);
        }
        public async Task<bool> ToggleDOBit(string name, int timeout_ms = 1000) {
            if (!await _semaphore.WaitAsync(timeout_ms).ConfigureAwait(false)) throw new TimeoutException($"{Name} is busy");
            try {
                await TryConnectAsync(timeout_ms).ConfigureAwait(false);
                var request = new JsonRequest("ToggleDOBit");
                request.Set("Name", name);
                var response = await _client.SendAsync(request, timeout_ms).ConfigureAwait(false);
                JsonResponse.ThrowIfFailed(response);
                bool value = response.Get<bool>("Value");
                return value;
            }
            finally {
                _semaphore.Release();
            }
        }


        public async Task<byte[]> ReadBlock(Enum name, int timeout_ms = 3000) {
            return await ReadBlock(name.ToString(), timeout_ms);
        }
        public async Task<byte[]> ReadBlock(string name, int timeout_ms = 3000) {
            if (!await _semaphore.WaitAsync(timeout_ms).ConfigureAwait(false)) throw new TimeoutException($"{Name} is busy");
            try {
                Logger.Log($"{Name}.ReadBlock(" + name + ")");
                await TryConnectAsync(timeout_ms).ConfigureAwait(false);
                var request = new JsonRequest("ReadBlock");
                request.Set("Name", name);
                var response = await _client.SendAsync(request, timeout_ms).ConfigureAwait(false);
                JsonResponse.ThrowIfFailed(response);
                // Bytes come back as a JSON integer array and are narrowed one by one; in C#'s
                // default unchecked context an element outside 0..255 keeps only its low 8 bits,
                // e.g. 300 becomes 44 and -1 becomes 255.
                var data = response.Get<int[]>("Data").Select(x => (byte)x).ToArray();
                return data;
            }
            finally {
                _semaphore.Release();
            }
        }

        public async Task<short> ReadBlockInt16(Enum name, int timeout_ms = 3000) {
            return await ReadBlockInt16(name.ToString(), timeout_ms);
        }
        /// <summary>
        /// Same locking and request flow as ReadBlock, but the reply's Data field is read as one
        /// 16-bit value instead of an array.
        /// </summary>
        public async Task<short> ReadBlockInt16(string name, int timeout_ms = 3000) {
            if (!await _semaphore.WaitAsync(timeout_ms).ConfigureAwait(false)) throw new TimeoutException($"{Name} is busy");
            try {
                Logger.Log($"{Name}.ReadBlock(" + name + ")");
                await TryConnectAsync(timeout_ms).ConfigureAwait(false);
                var request = new JsonRequest("ReadBlockInt16");
                request.Set("Name", name);
                var response = await _client.SendAsync(request, timeout_ms).ConfigureAwait(false);
                JsonResponse.ThrowIfFailed(response);
                var data = response.Get<short>("Data");
                return data;
            }
            finally {
                _semaphore.Release();
            }
        }

        public async Task<string> ReadBlockUserString(Enum name, int timeout_ms = 3000) {
            return await ReadBlockUserString(name.ToString(), timeout_ms);
        }
        /// <summary>
        /// Returns the reply's Data field as a string; no byte decoding is done in this method.
        /// </summary>
        public async Task<string> ReadBlockUserString(string name, int timeout_ms = 3000) {
            if (!await _semaphore.WaitAsync(timeout_ms).ConfigureAwait(false)) throw new TimeoutException($"{Name} is busy");
            try {
                Logger.Log($"{Name}.ReadBlock(" + name + ")");
                await TryConnectAsync(timeout_ms).ConfigureAwait(false);
                var request = new JsonRequest("ReadBlockUserString");
                request.Set("Name", name);
                var response = await _client.SendAsync(request, timeout_ms).ConfigureAwait(false);
                JsonResponse.ThrowIfFailed(response);
                var data = response.Get<string>("Data");
                return data;
            }
            finally {
                _semaphore.Release();
            }
        }

        public async Task WriteBlock(Enum name, byte[] data, int timeout_ms = 3000) {
            await WriteBlock(name.ToString(), data, timeout_ms);
        }
        public async Task WriteBlock(string name, byte[] data, int timeout_ms = 3000) {
            if (!await _semaphore.WaitAsync(timeout_ms).ConfigureAwait(false)) throw new TimeoutException($"{Name} is busy");
            try {
                // data.Length is read before connecting, so a null array throws
                // NullReferenceException here; since this is inside try, the lock is still
                // released.
                Logger.Log($"{Name}.WriteBlock({name},byte[{data.Length}])");
                await TryConnectAsync(timeout_ms).ConfigureAwait(false);
                var request = new JsonRequest("WriteBlock");
                request.Set("Name", name);
                // Each byte is widened to int so the payload matches the integer array that
                // ReadBlock reads back, e.g. {0x01, 0xFF} goes out as [1, 255].
                request.Set("Data", data.Select(x => (int)x).ToArray());
                var response = await _client.SendAsync(request, timeout_ms).ConfigureAwait(false);
                JsonResponse.ThrowIfFailed(response);
            }
            finally {
                _semaphore.Release();
            }
        }

        /// <summary>
        /// Besides returning the map, it stores it in PinMap, so later readers of the property see
        /// the same object without another request.
        /// </summary>
        public async Task<PinMap> GetPinMap(int timeout_ms = 1000) {
            if (!await _semaphore.WaitAsync(timeout_ms).ConfigureAwait(false)) throw new TimeoutException($"{Name} is busy");
            try {
                await TryConnectAsync(timeout_ms).ConfigureAwait(false);
                var request = new JsonRequest("GetPinMap");
                var response = await _client.SendAsync(request, timeout_ms).ConfigureAwait(false);
                JsonResponse.ThrowIfFailed(response);
                PinMap = response.Get<PinMap>("PinMap");
                return PinMap;
            }
            finally {
                _semaphore.Release();
            }
        }
    }
    /// <summary>
    /// Lets a property grid edit a PLC object: the Modal edit style makes the grid show an ellipsis
    /// button that calls EditValue.
    /// </summary>
    public class PlcObjectEditor : UITypeEditor {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) {
            return UITypeEditorEditStyle.Modal;
        }
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) {
            // value is cast with as, so anything that is not a PLCBase becomes null and reading
            // Setting throws NullReferenceException; the dialog is opened on the Setting object
            // with the caption "Plc config".
            Abeo.Controls.Common.FormObjectEditor form = new Abeo.Controls.Common.FormObjectEditor((value as LotusAPI.HW.PLCBase).Setting, "Plc config");
            form.ShowDialog();
            // The same instance goes back whatever the dialog result, so the grid keeps the object
            // and any change must live on its Setting rather than in a new value.
            return value;
        }
    }
}
