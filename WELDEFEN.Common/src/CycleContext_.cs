using System.Diagnostics;
using LotusAPI;

namespace WELDEFEN.Common
{
    /// <summary>
    /// 利用此類別保持一次流程測試的內容，並在內部計時
    /// </summary>
    /// <typeparam name="ModelT">專案定義的 <see cref="ModelConfigBase"/> 類型</typeparam>
    /// <typeparam name="ResultT">專案定義的 <see cref="ResultBase"/> 類型</typeparam>
    public class CycleContext_<ModelT, ResultT>
        where ModelT : ModelConfigBase
        where ResultT : ResultBase
    {
        ResultT _result = null;

        #region 計時器
        public double CycleTimeSec { get; private set; } = 0;
        public Stopwatch CycleTimer = new Stopwatch();
        #endregion
        #region 上下文
        /// <summary>
        /// 初始化此上下文
        /// </summary>
        /// <param name="result"></param>
        public void Init(ResultT result)
        {
            _result = result;
        }
        /// <summary>
        /// 取得當前上下文的模型設定
        /// </summary>
        /// <returns></returns>
        public ModelT GetModel() => (_result?.Model) as ModelT;
        /// <summary>
        /// 檢查計時器是否正在工作
        /// </summary>
        public bool Started => CycleTimer.IsRunning;
        /// <summary>
        /// 檢查此上下文是否應該儲存
        /// </summary>
        public bool ShouldSave => (Started && _result != null && _result.RegResults.Count > 0);
        /// <summary>
        /// 目前上下文的 BodyNo 字串
        /// </summary>
        public string BodyNo => _result?.BodyNo ?? "-";
        /// <summary>
        /// 目前上下文的 SeqNo 字串
        /// </summary>
        public string SeqNo => _result?.SeqNo ?? "-";
        /// <summary>
        /// 目前上下文的模型名稱
        /// </summary>
        public string ModelName => _result?.Model?.Name ?? "-";
        /// <summary>
        /// 重置此上下文（回到剛構造的狀態）
        /// </summary>
        public void Reset()
        {
            // Stopping the timer makes Started and ShouldSave false.
            CycleTimer.Stop();
            _result = null;
        }
        /// <summary>
        /// 取得目前上下文裡面的結果
        /// </summary>
        /// <param name="throw_if_invalid">若為 true 且 result.Model 為空， 則拋出例外（允許 result 為 NULL）</param>
        /// <returns></returns>
        public ResultT GetResult(bool throw_if_invalid = true)
        {
            // When false, the result is returned unchecked and may be null.
            if (throw_if_invalid)
            {
                if (_result == null) throw new System.Exception("Result is NULL!");
                if (_result.Model == null) throw new System.Exception("Result.Model is NULL!");
            }
            return _result;
        }
        /// <summary>
        /// 開始計時
        /// </summary>
        public void Start()
        {
            Logger.Log("Cycle START");
            // Restart clears the previous elapsed time, so calling Start twice begins a fresh
            // cycle.
            CycleTimer.Restart();
        }
        /// <summary>
        /// 結束計時並且送出訊息
        /// </summary>
        public void End() // only call when inspection is done!
        {
            // Calling End twice throws, because the first call stops the timer.
            if (Started == false) throw new System.Exception("Cycle has not started yet!");
            var ts = CycleTimer.Elapsed.TotalSeconds;
            CycleTimeSec = ts;
            Logger.Log($"Cycle Time = {ts:F3} s");
            CycleTimer.Stop();
            Logger.Log("Cycle END");
        }
        #endregion
    }
}
