/*
 * Sends named JSON requests to a robot service to read the current pose and robot type, get and
 * set integer and real values by index or name, write poses and frames, and request a reconnect.
 * Every method runs the same steps: wait on the inherited semaphore for timeout_ms, connect
 * through TryConnectAsync, send one JsonRequest, pass the reply to JsonResponse.ThrowIfFailed,
 * read any result field, and release the semaphore in finally. All methods wait on that one
 * semaphore, so these calls contend with each other. Waiting, connecting and sending each get the
 * full timeout_ms, so with the default 3000 one call can run for about 9000 ms before failing.
 */
using LotusAPI;
using LotusAPI.HW;
using LotusAPI.Math;
using LotusAPI.OS;
using LotusAPI.Robotics;
using System;
using System.Threading.Tasks;

namespace WELDEFEN.Common.WorkCell
{
    public class RobotClient : HwClientBase
    {
        public RobotClient(string name) : base(name)
        {

        }

        /// <summary>
        /// Returns the pose from the reply's CurrentPose field. Any connect, send or failed-reply
        /// error reaches the caller after the lock has been released.
        /// </summary>
        public async Task<RobotPoseEx> GetCurrentPose(int timeout_ms = 3000)
        {
            // A call that does not get the lock within timeout_ms throws before the try, so it
            // releases nothing.
            if (!await _semaphore.WaitAsync(timeout_ms).ConfigureAwait(false)) throw new TimeoutException($"{Name} is busy");
            try
            {
                // Connecting is attempted on every call, with a fresh timeout_ms that does not
                // count the time already spent waiting for the lock.
                await TryConnectAsync(timeout_ms).ConfigureAwait(false);

                var response = await _client.SendAsync(new JsonRequest("GetCurrentPose"), timeout_ms).ConfigureAwait(false);
                // The reply is checked before it is read, so a reply that reports failure throws
                // here rather than being read for a field it may not hold.
                JsonResponse.ThrowIfFailed(response);
                return response.Get<RobotPoseEx>("CurrentPose");
            }
            finally
            {                
                // Releasing in finally also covers exceptions from connecting, sending,
                // ThrowIfFailed and Get. A lock left held would make every later call fail with
                // the busy timeout.
                _semaphore.Release();
            }
        }

        /// <summary>
        /// Uses the same locking and connect steps as GetCurrentPose and returns the robot type as
        /// a string.
        /// </summary>
        public async Task<string> GetRobotType(int timeout_ms = 3000)
        {
            if (!await _semaphore.WaitAsync(timeout_ms).ConfigureAwait(false)) throw new TimeoutException($"{Name} is busy");
            try
            {
                await TryConnectAsync(timeout_ms).ConfigureAwait(false);
                var response = await _client.SendAsync(new JsonRequest("GetRobotType"), timeout_ms).ConfigureAwait(false);
                JsonResponse.ThrowIfFailed(response);
                // The key is nameof(IRobotBase.RobotType), that is the text RobotType, so renaming
                // that property also changes which reply field is read.
                return response.Get<string>(nameof(IRobotBase.RobotType));
            }
            finally
            {                
                _semaphore.Release();
            }
        }

        /// <summary>
        /// In this index form of SetInt the request carries Index and Value. The overload below
        /// carries Name in place of Index, and neither form sends both.
        /// </summary>
        public async Task SetInt(int index, int value, int timeout_ms = 3000)
        {
            if (!await _semaphore.WaitAsync(timeout_ms).ConfigureAwait(false)) throw new TimeoutException($"{Name} is busy");
            try
            {
                await TryConnectAsync(timeout_ms).ConfigureAwait(false);
                var resquest = new JsonRequest("SetInt");
                resquest.Set("Index", index);
                resquest.Set("Value", value);
                // The write is logged before sending, so the log shows the attempted write even
                // when the send or the reply check then throws.
                Logger.Debug($"{nameof(SetInt)}[{index}]= {value}");
                var response = await _client.SendAsync(resquest, timeout_ms).ConfigureAwait(false);
                JsonResponse.ThrowIfFailed(response);
            }
            finally
            {                
                _semaphore.Release();
            }
        }

        /// <summary>
        /// The name text is passed to the service as given, with no check on this side.
        /// </summary>
        public async Task SetInt(string name, int value, int timeout_ms = 3000)
        {
            if (!await _semaphore.WaitAsync(timeout_ms).ConfigureAwait(false)) throw new TimeoutException($"{Name} is busy");
            try
            {
                await TryConnectAsync(timeout_ms).ConfigureAwait(false);
                var resquest = new JsonRequest("SetInt");
                resquest.Set("Name", name);
                resquest.Set("Value", value);
                Logger.Debug($"{nameof(SetInt)}({name})= {value}");
                var response = await _client.SendAsync(resquest, timeout_ms).ConfigureAwait(false);
                JsonResponse.ThrowIfFailed(response);
            }
            finally
            {                
                _semaphore.Release();
            }
        }

        /// <summary>
        /// Reads the integer from the reply's Value field. GetInt(string) below builds the same
        /// request with Name in place of Index.
        /// </summary>
        public async Task<int> GetInt(int index, int timeout_ms = 3000)
        {
            if (!await _semaphore.WaitAsync(timeout_ms).ConfigureAwait(false)) throw new TimeoutException($"{Name} is busy");
            try
            {
                await TryConnectAsync(timeout_ms).ConfigureAwait(false);
                var resquest = new JsonRequest("GetInt");
                resquest.Set("Index", index);
                var response = await _client.SendAsync(resquest, timeout_ms).ConfigureAwait(false);
                JsonResponse.ThrowIfFailed(response);
                return response.Get<int>("Value");
            }
            finally
            {                
                _semaphore.Release();
            }
        }

        public async Task<int> GetInt(string name, int timeout_ms = 3000)
        {
            if (!await _semaphore.WaitAsync(timeout_ms).ConfigureAwait(false)) throw new TimeoutException($"{Name} is busy");
            try
            {
                await TryConnectAsync(timeout_ms).ConfigureAwait(false);
                var resquest = new JsonRequest("GetInt");
                resquest.Set("Name", name);
                var response = await _client.SendAsync(resquest, timeout_ms).ConfigureAwait(false);
                JsonResponse.ThrowIfFailed(response);
                return response.Get<int>("Value");
            }
            finally
            {                
                _semaphore.Release();
            }
        }

        /// <summary>
        /// Has the same shape as SetInt but with a double Value. The log labels the entry V[index]
        /// in this index form.
        /// </summary>
        public async Task SetReal(int index, double value, int timeout_ms = 3000)
        {
            if (!await _semaphore.WaitAsync(timeout_ms).ConfigureAwait(false)) throw new TimeoutException($"{Name} is busy");
            try
            {
                await TryConnectAsync(timeout_ms).ConfigureAwait(false);
                var resquest = new JsonRequest("SetReal");
                resquest.Set("Index", index);
                resquest.Set("Value", value);
                Logger.Debug($"{nameof(SetReal)} V[{index}]= {value}");
                var response = await _client.SendAsync(resquest, timeout_ms).ConfigureAwait(false);
                JsonResponse.ThrowIfFailed(response);
            }
            finally
            {                
                _semaphore.Release();
            }
        }

        public async Task SetReal(string name, double value, int timeout_ms = 3000)
        {
            if (!await _semaphore.WaitAsync(timeout_ms).ConfigureAwait(false)) throw new TimeoutException($"{Name} is busy");
            try
            {
                await TryConnectAsync(timeout_ms).ConfigureAwait(false);
                var resquest = new JsonRequest("SetReal");
                resquest.Set("Name", name);
                resquest.Set("Value", value);
                Logger.Debug($"{nameof(SetReal)}({name})= {value}");
                var response = await _client.SendAsync(resquest, timeout_ms).ConfigureAwait(false);
                JsonResponse.ThrowIfFailed(response);
            }
            finally
            {                
                _semaphore.Release();
            }
        }

        /// <summary>
        /// Returns the reply's Value field read as a double. The name overload below differs only
        /// in sending Name.
        /// </summary>
        public async Task<double> GetReal(int index, int timeout_ms = 3000)
        {
            if (!await _semaphore.WaitAsync(timeout_ms).ConfigureAwait(false)) throw new TimeoutException($"{Name} is busy");
            try
            {
                await TryConnectAsync(timeout_ms).ConfigureAwait(false);
                var resquest = new JsonRequest("GetReal");
                resquest.Set("Index", index);
                var response = await _client.SendAsync(resquest, timeout_ms).ConfigureAwait(false);
                JsonResponse.ThrowIfFailed(response);
                return response.Get<double>("Value");
            }
            finally
            {                
                _semaphore.Release();
            }
        }

        public async Task<double> GetReal(string name, int timeout_ms = 3000)
        {
            if (!await _semaphore.WaitAsync(timeout_ms).ConfigureAwait(false)) throw new TimeoutException($"{Name} is busy");
            try
            {
                await TryConnectAsync(timeout_ms).ConfigureAwait(false);
                var resquest = new JsonRequest("GetReal");
                resquest.Set("Name", name);
                var response = await _client.SendAsync(resquest, timeout_ms).ConfigureAwait(false);
                JsonResponse.ThrowIfFailed(response);
                return response.Get<double>("Value");
            }
            finally
            {                
                _semaphore.Release();
            }
        }

        /// <summary>
        /// The default timeout is 5000 ms here and in SetFrame, against 3000 ms for the other
        /// calls, and it applies to each of the three steps.
        /// </summary>
        public async Task SetPose(int index, RobotPoseEx value, int timeout_ms = 5000)
        {
            if (!await _semaphore.WaitAsync(timeout_ms).ConfigureAwait(false)) throw new TimeoutException($"{Name} is busy");
            try
            {
                await TryConnectAsync(timeout_ms).ConfigureAwait(false);
                var resquest = new JsonRequest("SetPose");
                resquest.Set("Index", index);
                resquest.Set("Value", value);
                // Only the pose's SimpleString form is logged, while the whole RobotPoseEx object
                // is sent as Value.
                Logger.Debug($"{nameof(SetPose)} P[{index}]= {value.SimpleString}");
                var response = await _client.SendAsync(resquest, timeout_ms).ConfigureAwait(false);
                JsonResponse.ThrowIfFailed(response);
            }
            finally
            {                
                _semaphore.Release();
            }
        }

        public async Task SetFrame(int index, Matrix44d H, int timeout_ms = 5000)
        {
            if (!await _semaphore.WaitAsync(timeout_ms).ConfigureAwait(false)) throw new TimeoutException($"{Name} is busy");
            try
            {
                await TryConnectAsync(timeout_ms).ConfigureAwait(false);
                var resquest = new JsonRequest("SetFrame");
                resquest.Set("Index", index);
                // The matrix is passed to Set as it is, while the log line below shows its
                // ToString form through interpolation.
                resquest.Set("Value", H);
                Logger.Debug($"SetFrame[{index}] = {H}");
                var response = await _client.SendAsync(resquest, timeout_ms).ConfigureAwait(false);
                JsonResponse.ThrowIfFailed(response);
            }
            finally
            {                
                _semaphore.Release();
            }
        }

        /// <summary>
        /// Connects locally first, then sends a ForceReconnect request with no parameters and only
        /// checks the reply for failure. This method does not close or reopen the local connection
        /// itself.
        /// </summary>
        public async Task ForceReconnect(int timeout_ms = 3000)
        {
            if (!await _semaphore.WaitAsync(timeout_ms).ConfigureAwait(false)) throw new TimeoutException($"{Name} is busy");
            try
            {
                await TryConnectAsync(timeout_ms).ConfigureAwait(false);
                var resquest = new JsonRequest("ForceReconnect");
                var response = await _client.SendAsync(resquest, timeout_ms).ConfigureAwait(false);
                JsonResponse.ThrowIfFailed(response);
            }
            finally
            {                
                _semaphore.Release();
            }
        }
    }
}
