/*
 * Keeps lazily loaded, in-memory copies of model records, keyed by model full name and held in
 * static Hashtables shared by every caller. Setup order matters: RegistBufferLoader must succeed
 * before any RegistBufferConfig call. Each Hashtable config gets a slot in mBuffers4Hashtable that
 * starts as null, meaning "registered but not loaded". GetObject and both GetObjects overloads
 * trigger LoadBuffers on first use, which fills the slot through the registered loader.
 * ClearBuffers resets the slot and drops the derived full and filtered lists, so the next read
 * reloads.
 */
using System;
using System.Collections;
using Dalsalia.GTException;
using Dalsalia.GTResult;
using Dalsalia.GTRuntime;

namespace Dalsalia.Data.Buffers {
    public static class ModelBuffersManager {
        #region 字段

        /// <summary>
        /// [标记] 是否以调试模式运行(false=不显示内容，true：输出目标内容到DEBUG内容)
        /// </summary>
        private static bool isdebug_Output = true;
        /// <summary>
        /// 缓存配置对象的列表
        /// 字典形式：Key值为-ModelFullName，值为：ModelBufferConfig基类型
        /// 说明：1、用于记录当前所有有效的缓存对象，及其相关配置数据。
        /// </summary>
        private static Hashtable mBufferConfigs = new Hashtable();

        /// <summary>
        /// 缓存管理器是否工作状态的标记
        /// </summary>
        private static bool mIsWorking = false;
        /// <summary>
        /// Hashtable类型缓存管理方式
        /// 字典形式：Key值为-对象的全名，值为-保存对象缓存的Hashtable对象
        /// </summary>
        private static Hashtable mBuffers4Hashtable = new Hashtable();
        /// <summary>
        /// Hashtable类型缓存管理方式
        /// 字典形式：Key值为-缓存对象的名称【ModelFullName】，值为：ArrayList列表值 
        /// 说明：1、用于保存被请求满整体数据的Hashtable配置对象数据
        /// </summary>
        private static Hashtable mBuffers4Hashtable4ArrayList_ALL = new Hashtable();
        /// <summary>
        /// Hashtable类型缓存管理方式
        /// 字典形式：Key值为-缓存对象的名称【ModelFullName】，值为：Hashtable列表值 
        /// 说明：1、用于保存被请求满局部数据的Hashtable配置对象数据，局部数据根据FilterPropertyName指定的列值来记录。
        ///       2、最终保存的数据值为：ArrayList，该ArrayList中可以包含指定数据缓存对象的所有内容；
        ///       3、Hashtable中的主键为列FilterPropertyName的Value值。
        /// </summary>
        private static Hashtable mBuffers4Hashtable4ArrayList_Filters = new Hashtable();

        /// <summary>
        /// Set once by RegistBufferLoader and never replaced; LoadBuffers returns false while it is
        /// still null.
        /// </summary>
        private static ModelBuffersLoader mModelBuffersLoader; 
        #endregion

        #region 公开属性
        /// <summary>
        /// Turns true after the first config registers successfully; nothing here sets it back to
        /// false.
        /// </summary>
        public static bool IsWorking {
            get { return mIsWorking; }
        }
        #endregion

        #region 公开事件
        /// <summary>
        /// 模型缓存管理对象，在清空缓存之前触发的事件，此事件可由用户用来过滤不允许被清理的数据缓存
        /// </summary>
        public static event EventHandler<ModelBuffer4ClearBuffersEventArgs> OnDbModelBufferManage4ClearBuffers;

        #endregion

        #region 公开方法

        /// <summary>
        /// 注册模型缓存加载器。
        /// </summary>
        /// <param name="loaderInstance">ModelBuffersLoader[类型]，需要注册的模型缓存加载器实例。</param>
        /// <returns>Result</returns>
        public static Result RegistBufferLoader(ModelBuffersLoader loaderInstance) {
            // A second registration is refused even if it passes the same instance, so the first
            // loader stays for the life of the process.
            if (mModelBuffersLoader != null) {
                return new Result(ErrorType.FrameworkError, "缓存注册", "缓存加载器不可重复配置。");
            }
            if (loaderInstance == null) {
                return new Result(ErrorType.FrameworkError, "缓存注册", "缓存加载器必须为有效实例。");
            }
            mModelBuffersLoader = loaderInstance;
            return Results.Succeed;
        }

        /// <summary>
        /// 注册模型缓存配置项
        /// </summary>
        /// <param name="cfg">ModelBufferConfig[类型]，模型缓存配置项。</param>
        /// <returns>Result</returns>
        public static Result RegistBufferConfig(ModelBufferConfig cfg) {
            try {
                // Enforces the call order: configs can only be added once a loader exists.
                if (mModelBuffersLoader == null) {
                    return new Result(ErrorType.FrameworkError, "缓存注册", "缓存注册时必须最先注册缓存加载器。");
                }
                if (cfg == null || String.IsNullOrEmpty(cfg.ModelFullName)) {
                    return new Result(ErrorType.FrameworkError, "缓存注册", "缓存注册时传入的配置对象有误。");
                }
                // Model full names are unique across all config kinds, so one model can't hold
                // both a Hashtable and a Custom config.
                if (mBufferConfigs.ContainsKey(cfg.ModelFullName)) {
                    return new Result(ErrorType.FrameworkError, "缓存注册",
                            "不可重复注册缓存配置对象：" + cfg.ModelFullName);
                }
                #region 根据类型，验证配置对象的合法性，并且初始化Buffer对象信息

                var isOk = false;
                if (cfg is ModelBufferConfig4Hashtable) {
                    var hashtableCfg = cfg as ModelBufferConfig4Hashtable;
                    if (hashtableCfg == null) {
                        return new Result(ErrorType.FrameworkError, "缓存注册", "缓存注册时传入的配置对象有误。");
                    }
                    if (mBuffers4Hashtable.ContainsKey(hashtableCfg.ModelFullName)) {
                        return new Result(ErrorType.FrameworkError, "缓存注册",
                                "已经存在目标对象的HashtableSimple缓存列表：" + cfg.ModelFullName);
                    }
                    if (string.IsNullOrEmpty(hashtableCfg.KeyPropertyName)) {
                        return new Result(ErrorType.FrameworkError, "缓存注册",
                                "的HashtableSimple缓存列表要求必须指定Property4HashKey的值：" + cfg.ModelFullName);
                    }
                    // The null value marks the slot as registered but unloaded; LoadBuffers,
                    // GetObject and GetObjects test for exactly this key-present, value-null state
                    // before loading.
                    mBuffers4Hashtable.Add(cfg.ModelFullName, null);
                    isOk = true;
                }
                // Custom configs are only recorded in mBufferConfigs; no data slot is created, so
                // the read methods throw for them.
                if (cfg is ModelBufferConfig4Custom) {
                    isOk = true;
                }

                // A config that matches neither subclass, such as a bare base-class instance, is
                // refused here, before anything is stored.
                if (!isOk) {
                    return new Result(ErrorType.FrameworkError, "缓存注册",
                            "缓存配置对象不可是：DbModelBufferConfig基类。");
                }

                #endregion

                // Reached only after every check has passed, so a refused config leaves
                // mBufferConfigs unchanged.
                mBufferConfigs.Add(cfg.ModelFullName, cfg);

                if (!mIsWorking) {
                    mIsWorking = true;
                }

                return Results.Succeed;
            }
            catch (Exception e) {
                // Any exception becomes an UnknowError result instead of reaching the caller.
                return new Result(ErrorType.UnknowError, "缓存注册", "缓存注册时发生未知错误。\n" + e.Message);
            }
        }

        /// <summary>
        /// 根据DbModel模型实体类型名称，和Keys列表批量清理缓存。
        /// </summary>
        /// <param name="list4ModelFullNames">ArrayList，要清理的数据实体类型完整名称列表。</param>
        public static void ClearBuffers(ArrayList list4ModelFullNames) {
            // A null or empty list is a no-op.
            if (list4ModelFullNames == null || list4ModelFullNames.Count == 0) {
                return;
            }
            // Each element is cast to string by the foreach, so a non-string element throws
            // InvalidCastException; names that are not registered are skipped silently.
            foreach (string modelFullName in list4ModelFullNames) {
                if (mBufferConfigs.ContainsKey(modelFullName)) {
                    ClearBuffers(modelFullName);
                }
            }
        }

        /// <summary>
        /// 根据DbModel模型实体类型名称，清理指定模型实体类型的缓存对象数据。
        /// </summary>
        /// <param name="modelFullName">String，模型实体类型名称。</param>
        /// <returns>bool，true表示清理成功，false表示未清理或发生错误。</returns>
        internal static bool ClearBuffers(string modelFullName) {
            try {
                if (String.IsNullOrEmpty(modelFullName)) {
                    return false;
                }
                if (!mBufferConfigs.ContainsKey(modelFullName)) {
                    return false;
                }
                if (mBufferConfigs[modelFullName] is ModelBufferConfig4Hashtable) {
                    //清空
                    if (mBuffers4Hashtable.ContainsKey(modelFullName)) {
                        // The slot is set back to null rather than removed, so the model stays
                        // registered and the next read reloads it lazily.
                        mBuffers4Hashtable[modelFullName] = null;
                    }
                    if (mBuffers4Hashtable4ArrayList_ALL.ContainsKey(modelFullName)) {
                        mBuffers4Hashtable4ArrayList_ALL.Remove(modelFullName);
                    }
                    if (mBuffers4Hashtable4ArrayList_Filters.ContainsKey(modelFullName)) {
                        mBuffers4Hashtable4ArrayList_Filters.Remove(modelFullName);
                    }
                }

                // Raised for every registered model, Custom ones included, after the Hashtable
                // data has been dropped; sender is null. For Custom configs this event is the only
                // effect. An exception from a handler is caught below and turns the result into
                // false.
                if (OnDbModelBufferManage4ClearBuffers != null) {
                    OnDbModelBufferManage4ClearBuffers(null, new ModelBuffer4ClearBuffersEventArgs(modelFullName));
                }

                return true;
            }
            catch {
                return false;
            }
        }

        /// <summary>
        /// 请求加载指定模型的缓存数据，若当前数据已经加载，则忽略该请求操作。
        /// </summary>
        /// <param name="modelFullName">要加载缓存数据的模型全名。</param>
        public static bool LoadBuffers(string modelFullName) {
            // A false result does not always mean failure: it also comes back when the data is
            // already loaded (a non-null slot). Custom configs skip loading and return true.
            try {
                if (String.IsNullOrEmpty(modelFullName)) {
                    return false;
                }
                if (!mBufferConfigs.ContainsKey(modelFullName)) {
                    return false;
                }
                if (mModelBuffersLoader == null) {
                    return false;
                }
                #region 根据缓存的类型，做加载操作

                if (mBufferConfigs[modelFullName] is ModelBufferConfig4Hashtable) {
                    if (!mBuffers4Hashtable.ContainsKey(modelFullName)) {
                        return false;
                    }
                    if (mBuffers4Hashtable[modelFullName] != null) {
                        return false;
                    }
                    var cfg = mBufferConfigs[modelFullName] as ModelBufferConfig4Hashtable;
                    if (cfg == null) {
                        return false;
                    }
                    // The loader receives the config's SQL_WC and SQL_OC values unchanged; a null
                    // list counts as a failed load and leaves the slot null, so the next read
                    // tries again.
                    var lst = mModelBuffersLoader.LoadBuffers(modelFullName, cfg.SQL_WC, cfg.SQL_OC);
                    if (lst == null) {
                        return false;
                    }
                    //保存-ALL-ArrayList
                    if (cfg.SQL_OC != null) {
                        // When SQL_OC is set, the list is kept in the order the loader returned it
                        // and becomes what GetObjects returns. Otherwise GetObjects builds its
                        // list from the Hashtable values, in no defined order.
                        if (!mBuffers4Hashtable4ArrayList_ALL.ContainsKey(modelFullName)) {
                            mBuffers4Hashtable4ArrayList_ALL.Add(modelFullName, lst);
                        }
                        else {
                            mBuffers4Hashtable4ArrayList_ALL[modelFullName] = lst;
                        }
                    }
                    //构建Hashtable类型缓存
                    var hash = new Hashtable();
                    // Records whose key property is null are left out of the keyed table, though
                    // they can still appear in the full list stored above.
                    foreach (var model in lst) {
                        var key = RuntimeHelper.ObjectGetPropertyValue(model, cfg.KeyPropertyName);
                        if (key != null) {
                            // The first record wins on a duplicate key. For loaded keys 1, 2, 1,
                            // the table holds keys 1 and 2, with the first record under key 1, and
                            // one log entry is written for the second 1.
                            if (!hash.ContainsKey(key)) {
                                hash.Add(key, model);
                            }
                            else {
                                // A failure while writing the log is swallowed so that it can't
                                // abort the load.
                                try {
                                    ExceptionHelper.RecordLogText(string.Format("缓存管理器添加缓存时，存在主键重复的情况：\n对象：{0}，主键名称：{1}，主键数值：{2}",
                                        modelFullName, cfg.KeyPropertyName, key == null ? "null" : key.ToString()));
                                }
                                catch {
                                }
                            }
                        }
                    }
                    // The table is assigned only after it is fully built, so an exception part way
                    // through leaves the slot null and a later call reloads.
                    mBuffers4Hashtable[modelFullName] = hash;
                }

                #endregion
                return true;
            }
            catch {
                return false;
            }
        }

        /// <summary>
        /// 根据缓存对象类型的全名，获取缓存中指定类型某个实体对象,仅支持：4-Hashtable类型的缓存对象。
        /// </summary>
        /// <param name="modelFullName">要获取缓存数据对象类型的全名。</param>
        /// <param name="key">要精确匹配的值。</param>
        /// <returns>object。</returns>
        public static object GetObject(string modelFullName, object key) {
            // A null modelFullName makes Hashtable.ContainsKey throw ArgumentNullException; it is
            // not turned into a null result.
            if (!mBufferConfigs.ContainsKey(modelFullName)) {
                return null;
            }
            if (mBufferConfigs[modelFullName] is ModelBufferConfig4Hashtable) {
                if (!mBuffers4Hashtable.ContainsKey(modelFullName)) {
                    return null;
                }
                // Loads on first access; if the load fails, the caller gets null instead of an
                // exception.
                if (mBuffers4Hashtable[modelFullName] == null && !LoadBuffers(modelFullName)) {
                    return null;
                }
                var hash = mBuffers4Hashtable[modelFullName] as Hashtable;
                if (hash == null) {
                    return null;
                }
                // Lookup uses Hashtable key equality, so the key's runtime type must match: a
                // boxed int 1 does not find an entry stored under a long 1.
                if (hash.ContainsKey(key)) {
                    return hash[key];
                }
                return null;
            }
            if (mBufferConfigs[modelFullName] is ModelBufferConfig4Custom) {
                // Custom configs have no keyed table, so a key lookup is treated as a usage error.
                throw new Exception("设计错误：自定义类型缓存管理方式，不支持调用GetObjectByKey方法：" + modelFullName);
            }
            throw new Exception("设计错误：当前缓存对象不支持通过Key值快速获取缓存。" + modelFullName);
        }

        /// <summary>
        /// Returns the full record list of a Hashtable-cached model, loading it on first use. The
        /// list handed back is the cached ArrayList itself, so it is shared between callers.
        /// </summary>
        public static ArrayList GetObjects(string modelFullName) {
            if (!mBufferConfigs.ContainsKey(modelFullName)) {
                return null;
            }
            if (mBufferConfigs[modelFullName] is ModelBufferConfig4Hashtable) {
                if (!mBuffers4Hashtable.ContainsKey(modelFullName)) {
                    return null;
                }
                if (mBuffers4Hashtable[modelFullName] == null && !LoadBuffers(modelFullName)) {
                    return null;
                }
                // This list is either the one LoadBuffers saved in the loader's order or one built
                // by an earlier call of this method.
                if (mBuffers4Hashtable4ArrayList_ALL.ContainsKey(modelFullName)) {
                    return mBuffers4Hashtable4ArrayList_ALL[modelFullName] as ArrayList;
                }
                var hash = mBuffers4Hashtable[modelFullName] as Hashtable;
                if (hash == null) {
                    return null;
                }
                // Snapshots the table's values once and caches the result, so later calls return
                // that same instance until ClearBuffers removes it.
                var lst = new ArrayList(hash.Values);
                if (!mBuffers4Hashtable4ArrayList_ALL.ContainsKey(modelFullName)) {
                    mBuffers4Hashtable4ArrayList_ALL.Add(modelFullName, lst);
                }
                return lst;
            }
            if (mBufferConfigs[modelFullName] is ModelBufferConfig4Custom) {
                throw new Exception("设计错误：自定义类型缓存管理方式，不支持调用GetObjects方法：" + modelFullName);
            }
            throw new Exception("设计错误：当前缓存对象不支持通过获取对象ArrayList的操作。" + modelFullName);
        }

        /// <summary>
        /// Filters a model's full list by one property and caches each result under a key built
        /// from the property name, mode and value. Bad arguments or an unknown mode give an empty
        /// list, while an unregistered model gives null.
        /// </summary>
        public static ArrayList GetObjects(string modelFullName, string filterPropertyName, object filterPropertyValue, int filterMode = 0) {
            var lst = new ArrayList();
            if (String.IsNullOrEmpty(modelFullName)) {
                return lst;
            }
            if (String.IsNullOrEmpty(filterPropertyName) || filterPropertyValue == null) {
                return lst;
            }
            //0：精确匹配，1：前包含
            var spt = string.Empty;
            // Mode 0 matches exact values and mode 1 matches string prefixes; any other mode has
            // no separator and returns an empty list.
            if (filterMode == 0) {
                spt = "-EQ-";
            }
            else if (filterMode == 1) {
                spt = "-SW-";
            }
            if (string.IsNullOrEmpty(spt)) {
                return lst;
            }
            if (!mBufferConfigs.ContainsKey(modelFullName)) {
                return null;
            }
            if (mBufferConfigs[modelFullName] is ModelBufferConfig4Hashtable) {
                // Property name, separator, then the value's text: filtering Code by prefix 12
                // gives the key "Code-SW-12", and an exact match on 5 gives "Code-EQ-5".
                var filterKey = string.Format("{1}{0}{2}", spt, filterPropertyName, filterPropertyValue.ToString());
                if (mBuffers4Hashtable4ArrayList_Filters.ContainsKey(modelFullName)) {
                    var hash = mBuffers4Hashtable4ArrayList_Filters[modelFullName] as Hashtable;
                    if (hash != null && hash.ContainsKey(filterKey)) {
                        return hash[filterKey] as ArrayList;
                    }
                }
                // Filtering always starts from the full list, so this may trigger the first load.
                var list = GetObjects(modelFullName);
                if (list == null) {
                    return lst;//加载失败时不缓存，下次重新加载
                }
                foreach (var item in list) {
                    if (filterMode == 0) {
                        // object.Equals compares type as well as value, so a filter value of "5"
                        // does not match a property holding the int 5.
                        if (Equals(RuntimeHelper.ObjectGetPropertyValue(item, filterPropertyName), filterPropertyValue)) {
                            lst.Add(item);
                        }
                    }
                    else if (filterMode == 1) {
                        var filterValue = filterPropertyValue.ToString();
                        var itemValue = RuntimeHelper.ObjectGetPropertyValue(item, filterPropertyName);
                        // Both sides are compared as text using String.StartsWith(string), which
                        // is culture-sensitive; items whose property is null never match.
                        if (itemValue != null && itemValue.ToString().StartsWith(filterValue)) {
                            lst.Add(item);
                        }
                    }
                }
                // Each filter result is stored per model and per filter key; ClearBuffers drops
                // all of them for the model at once.
                if (mBuffers4Hashtable4ArrayList_Filters.ContainsKey(modelFullName)) {
                    var hash = mBuffers4Hashtable4ArrayList_Filters[modelFullName] as Hashtable;
                    if (!hash.ContainsKey(filterKey)) {
                        hash.Add(filterKey, lst);
                    }
                    else {
                        hash[filterKey] = lst;
                    }
                }
                else {
                    var hash = new Hashtable();
                    hash.Add(filterKey, lst);
                    mBuffers4Hashtable4ArrayList_Filters.Add(modelFullName, hash);
                }
            }
            // Custom configs never enter the branch above, so they reach this throw.
            if (mBufferConfigs[modelFullName] is ModelBufferConfig4Custom) {
                throw new Exception("设计错误：自定义类型缓存管理方式，不支持调用GetObjects方法：" + modelFullName);
            }
            return lst;
        } 
        #endregion

    }
}
