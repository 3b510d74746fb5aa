using System.Collections;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Utils.Json;
using Calnorex.Commons.Utils.Threading;

namespace Calnorex.Commons.Loading {
    /// <summary>
    /// Carga todas las propiedades del contenedor de settings en <see cref="LocalProperties" />.
    /// </summary>
    public abstract class LocalPropertiesLoadingTask : BaseLoadingTask {

        /// <summary>
        /// Static, so the properties load once per process; constructors created later get weight 0
        /// and do not count toward overall progress.
        /// </summary>
        protected static bool done;
        
        protected abstract string Path { get; }
        
        public LocalPropertiesLoadingTask(float weight = 1f) : base(weight) {
            if (done) Weight = 0;
        }
        
        /// <summary>
        /// Carga todas las propiedades del contenedor de settings en <see cref="LocalProperties" />.
        /// </summary>
        public override IEnumerator Update() {
            // Resources are loaded before the container values, so container keys override the
            // local file.
            if (done) yield break;

            //Cargamos el input, como en desarrollo podemos sobrescribirlo necesitamos estar seguros de que no
            //se cargará en el futuro
            LocalProperties.LoadFromResources(Path, ".txt");

            var varsResult = GetContainerProperties();
            while (!varsResult.IsDone) yield return null;
            // A failed result leaves only the resource values in place, yet done is still set, so
            // there is no retry.
            if (varsResult.Success) {
                var dataJSON = varsResult.Data;

                foreach (var pair in dataJSON) {
                    var key = pair.Key;
                    var value = JSONHelper.Map(pair.Value).ToString();
                    log.InfoFormat("Receive {0}={1}", key, value);
                    LocalProperties.Set(key, value);
                }
            }

            done = true;
        }
        
        /// <summary>
        /// The default returns an empty object at once, so without an override only the resource
        /// file is used.
        /// </summary>
        protected virtual AsyncResult<JSONObject> GetContainerProperties() {
            return new AsyncResult<JSONObject>(new JSONObject());
        }
    }
}
