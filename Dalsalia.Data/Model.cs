/*
 * Gives data models reflection-driven bookkeeping over properties marked with
 * ModelPropertyDataAttribute, with ModelPropertyCommonAttribute supplying the display name used in
 * messages. An edit session starts with DataEditBegin, which snapshots those writable properties
 * into mCachedValues. DataHasChanged, IsDirty, DataCached and DataEditReport all compare against
 * that snapshot, and until it exists they report nothing changed. DataEditCancel writes the
 * snapshot back and DataEditEnd drops it, and both end the session. DataValidate and
 * DataInfoReport read current values only, and the AE_ methods are hooks whose base versions
 * supply no SQL text and no parameters.
 */
using System;
using System.Data.SqlClient;
using System.Text;
using System.Reflection;
using Dalsalia.Data.Attributes;
using Dalsalia.GTCore;
using Dalsalia.GTException;
using Dalsalia.GTResult;
using Dalsalia.GTRuntime;

namespace Dalsalia.Data
{
	/// <summary>
	/// 常规模型对象。
	/// </summary>
	[Serializable]
	public class Model
	{
		/// <summary>
		/// 用于缓存数据编辑期间的属性值。
		/// </summary>
		private System.Collections.Generic.IDictionary<PropertyInfo, object> mCachedValues;
		/// <summary>
		/// 用于记录当前这个是不是新建的对象。
		/// 如果是新建的，在执行Edit方法时，会自动转为Add。
		/// </summary>
		private bool mIsNew = true;

		/// <summary>
		/// 获取或设置当前实例是不是新建的对象。
		/// </summary>
		public bool IsNew
		{
			get { return mIsNew; }
			set { mIsNew = value; }
		}

        /// <summary>
        /// 当前对象是否进行了修改
        /// </summary>
        public bool IsDirty
        {
            // Reads as false before DataEditBegin and after DataEditEnd or DataEditCancel, because
            // DataHasChanged needs a live snapshot.
            get { return this.DataHasChanged(); }
        }
			
		#region 构造函数

        /// <summary>
		/// 初始化ModelBase的新实例。
		/// </summary>
		public Model()
			: this(false)
		{
		}

		/// <summary>
		/// 初始化Model的新实例。
		/// </summary>
		/// <param name="isAutoSetPropertyDefaultValue">
		/// 是否自动从属性上获取默认值，并初始化该属性值。
		/// </param>
		public Model(bool isAutoSetPropertyDefaultValue)
		{
			// Failures inside the per-property loop are already wrapped with the property name;
			// this outer catch wraps them once more with the model type, so the final message
			// carries both layers.
			try
			{
				// With false, as the parameterless constructor passes, properties keep their field
				// initializers and no attribute is read.
				if (isAutoSetPropertyDefaultValue)
				{
					// 自动根据模型属性设置中的默认值，装载到模型属性中。
					foreach (PropertyInfo p in this.GetType().GetProperties())
					{
						try
						{
							ModelPropertyDataAttribute PropertyDataA = System.Attribute.GetCustomAttribute(p, typeof(ModelPropertyDataAttribute)) as ModelPropertyDataAttribute;
							if (PropertyDataA == null)
							{
								// 没有注明数据特性的属性不进行处理。 
								continue;
							}

							// Convert.ToDecimal lets a non-decimal DefaultValue such as an int 0
							// reach a decimal property, and turns a null default into 0.
							if (p.PropertyType == typeof(decimal))
							{
                                RuntimeHelper.ObjectSetPropertyValue(this, p.Name, Convert.ToDecimal(PropertyDataA.DefaultValue));
							}
							else if (p.PropertyType == typeof(Guid) && PropertyDataA.DefaultValue == null)
							{
                                // A Guid property whose default is null gets a fresh value from
                                // UuidHelper.NewUuid, so each new model carries its own value; a
                                // Guid with a non-null default falls to the general branch below.
                                RuntimeHelper.ObjectSetPropertyValue(this, p.Name, UuidHelper.NewUuid());
							}
							else
							{
                                // Both operands are object, so this compares references: a boxed
                                // value type does not match the default's box and is assigned,
                                // while the set is skipped mainly when both sides are null.
                                if (p.GetValue(this, null) != PropertyDataA.DefaultValue)
                                {
                                    RuntimeHelper.ObjectSetPropertyValue(this, p.Name, PropertyDataA.DefaultValue);
                                }
							}
						}
						catch (Exception ex)
						{
							throw new Exception(string.Format("设计错误：初始化对象的属性值时发生未知错误。\r\n对象名：{0}\r\n属性名：{1}\r\n异常信息：{2}", this.GetType(), p.Name, ex.Message));
						}
					}
				}
			}
			catch (Exception ex)
			{
				throw new Exception(string.Format("Model()构造函数。\n关键：{0}\n原始：{1}", this.GetType(), ex.GetRealException().Message));
			}
		}

		#endregion

		#region 数据编辑
		/// <summary>
		/// 自动对当前实例的属性值进行缓存，直到EditData方法被调用。
		/// </summary>
		public virtual bool DataEditBegin()
		{
			try
			{
				// A second Begin keeps the first snapshot, so originals are not overwritten by
				// values edited since; repeated Begin calls share one session, ended by the first
				// End or Cancel.
				if (mCachedValues != null)
				{
					// 防止重新缓存值。
					return true;
				}

				mCachedValues = new System.Collections.Generic.Dictionary<PropertyInfo, object>();
				foreach (PropertyInfo p in this.GetType().GetProperties())
				{
					// Only writable, data-attributed properties go in, because DataEditCancel
					// restores through SetValue and a property without a setter would fail there.
					if (p.CanWrite && System.Attribute.GetCustomAttribute(p, typeof(ModelPropertyDataAttribute)) is ModelPropertyDataAttribute)
					{
						//只有参与数据交互的属性才被缓存。
						mCachedValues.Add(p, p.GetValue(this, null));
					}
				}

				return true;
			}
			catch (Exception ex)
			{
				// Resetting on failure leaves no half-filled snapshot, so tracking stays off and a
				// later Begin starts over.
				mCachedValues = null;		// 初始化默认为null
				throw new Exception(string.Format("Model.DataEditBegin()。\n关键：{0}\n原始：{1}", this.GetType(), ex.GetRealException().Message));
			}
		}

		/// <summary>
		/// 自动清空缓存的属性值。
		/// </summary>
		public virtual bool DataEditEnd()
		{
			try
			{
				// Dropping the snapshot keeps the current values as they are; afterwards every
				// change check returns false until the next Begin.
				mCachedValues = null;		//初始化为空
				return true;
			}
			catch (Exception ex)
			{
				throw new Exception(string.Format("Model.DataEditEnd()。\n关键：{0}\n原始：{1}", this.GetType(), ex.GetRealException().Message));
			}
		}

		/// <summary>
		/// 自动撤消编辑过程中对类的属性值的任何修改。
		/// </summary>
		public virtual bool DataEditCancel()
		{
			//如果数据编辑未启用，则不需要撤消
			if (mCachedValues == null)
			{
				return true;
			}

			try
			{
				foreach (PropertyInfo k in mCachedValues.Keys)
				{
					// Each snapshot value goes back through the property setter, so any setter
					// logic runs again; if one setter throws, properties restored so far stay
					// restored and the session remains open.
					k.SetValue(this, mCachedValues[k], null);
				}

				// Cancel also ends the session, so further tracking needs a new DataEditBegin.
				mCachedValues = null;		// 初始化默认为null
				return true;
			}
			catch (Exception ex)
			{
				throw new Exception(string.Format("Model.DataEditCancel()。\n关键：{0}\n原始：{1}", this.GetType(), ex.GetRealException().Message));
			}
		}


		/// <summary>
		/// 根据自动设置的验证条件，自动对数据的合法性进行验证。
		/// </summary>
		/// <param name="propertyName">
		/// 数据对象的属性名称。如果不传递任何参数，将对所有属性的合法进行验证。否则只对指定属性值进行合法性验证。
		/// </param>
		/// <returns>
		///	Result类型：PROPERTY_NOTDBNULL=110：内容为NULL、内容长度超出限制或内容为空。
		/// </returns>
		public virtual Result DataValidate(string propertyName)
		{
			try
			{
				// 循环验证属性
				foreach (PropertyInfo pInfo in this.GetType().GetProperties())
				{
					// A null or empty propertyName checks every property; a name matching no
					// property yields success.
					if (!string.IsNullOrEmpty(propertyName) && (pInfo.Name != propertyName))
					{
						// 只验证指定属性。
						continue;
					}

					ModelPropertyDataAttribute PropertyDataA = System.Attribute.GetCustomAttribute(pInfo, typeof(ModelPropertyDataAttribute)) as ModelPropertyDataAttribute;
					if (PropertyDataA == null)
					{
						// 没有注明数据特性的属性不进行验证。 
						continue;
					}
					
					// The display name from this attribute goes into every error message, so a
					// property lacking it is not validated even when it carries the data
					// attribute.
					ModelPropertyCommonAttribute PropertyCommonA = System.Attribute.GetCustomAttribute(pInfo, typeof(ModelPropertyCommonAttribute)) as ModelPropertyCommonAttribute;
					if(PropertyCommonA == null)
					{
						// 没有注明数据特性的属性不进行验证。 
						continue;
					}

					// 验证字符串数据
					if (pInfo.PropertyType == typeof(String))
					{
						// Only string properties reach these checks; properties of other types
						// pass without validation.
						object pValue = pInfo.GetValue(this, null);
						// Checking stops at the first failing property, so one call reports one
						// error. Null passes only when IsAllowNull is true.
						if (pValue == DBNull.Value || pValue == null)
						{
							if (PropertyDataA.IsAllowNull) { continue; }
							return new Result(ErrorType.PROPERTY_NOTDBNULL, PropertyCommonA.ChinaName, string.Format("“{0}”的值为NULL。", PropertyCommonA.ChinaName));
						}
						
						string pStr = pValue.ToString();	//获取属性的值。

						// A DataLength of zero or less means no limit. With DataLength 10, an
						// 11-character value fails here even if the property allows null.
						if (PropertyDataA.DataLength > 0 && pStr.Length > PropertyDataA.DataLength)
						{
							// 指定了限制长度,验证属性值的 长度不可超过 属性的长度。
							return new Result(ErrorType.PROPERTY_NOTDBNULL, PropertyCommonA.ChinaName, string.Format("“{0}”内容长度超出限制。（最长为：{1}）。", PropertyCommonA.ChinaName, PropertyDataA.DataLength.ToString()));
						}

						// Only the empty string is rejected here; a value made of spaces has a
						// length above zero and passes.
						if (!PropertyDataA.IsAllowNull && string.IsNullOrEmpty(pStr))
						{
							// 属性不可以为空，则属性值不可为空。
							return new Result(ErrorType.PROPERTY_NOTDBNULL, PropertyCommonA.ChinaName, string.Format("内容不可为空。\r\n属性：{0}", PropertyCommonA.ChinaName));
						}

                        if (pValue is decimal)
                        {
                            //已知最大的就是百亿单位，此处的处理无法处理普通的金额
                            if (pValue.ToString().Length > 20)
                            {
                                //decimal(25,10)最大可以输入18个整数+10个小数
                                return new Result(ErrorType.PROPERTY_NOTDBNULL, PropertyCommonA.ChinaName, string.Format("“{0}”内容长度过长。最大仅支持整数部分18个数字。", PropertyCommonA.ChinaName));
                            }

                        }
					}
				}
				// Reached when no checked property failed, including when no property was checked
				// at all.
				return Results.Succeed;

			}
			catch (Exception ex)
			{
				throw new Exception(string.Format("Model.DataValidate(string propertyName)。\n关键：{0}\n原始：{1}", this.GetType()?.ToString() + ":" + propertyName, ex.GetRealException().Message));
			}
		}

		/// <summary>
		/// 读取属性值的缓存信息。
		/// </summary>
		/// <param name="propertyName">属性名</param>
		/// <returns></returns>
		public object DataCached(string propertyName)
		{
			// An empty name returns null without touching the snapshot.
			if (string.IsNullOrEmpty(propertyName))
			{ 
				return null;
			}

			try
			{
				// A true result guarantees a live snapshot holding a property of this name, so the
				// search below finds it; the loop has no break, so the last name match wins.
				if (DataHasChanged(propertyName))
				{
					//如果已改动，则返回原始数据。
					PropertyInfo pKey = null;
					foreach (PropertyInfo p in mCachedValues.Keys)
					{
						if (p.Name.Equals(propertyName))
						{
							pKey = p;
						}
					}

					if (pKey == null)
					{
						return null;
					}

					return mCachedValues[pKey];
				}

				//如果未改动，则直接返回当前值即可。
                return RuntimeHelper.ObjectGetPropertyValue(this, propertyName);
			}
			catch (Exception ex)
			{
				throw new Exception(string.Format("Model.DataCached(string propertyName)。\n关键：{0}\n原始：{1}", this.GetType()?.ToString() + ":" + propertyName , ex.GetRealException().Message));
			}
		}

		/// <summary>
		/// 检测类的属性值是否修改过。
		/// </summary>
		/// <returns>返回值为true说明类的属性值自从调用DataEditBegin方法后被修改过。</returns>
		public virtual bool DataHasChanged()
		{
			try
			{
				if (mCachedValues == null)
				{
					// 未开始编辑时视为未修改。
					return false;
				}

				// The scan stops at the first changed property, so the result tells whether
				// anything changed, not what.
				foreach (PropertyInfo p in mCachedValues.Keys)
				{
					if (DataHasChanged(p))
						return true;
				}
				return false;
			}
			catch (Exception ex)
			{
				throw new Exception(string.Format("Model.DataHasChanged()。\n关键：{0}\n原始：{1}", this.GetType(), ex.GetRealException().Message));
			}
		}

		/// <summary>
		/// 检测类的属性值是否修改过。
		/// </summary>
		/// <param name="propertyName">属性名。</param>
		/// <returns></returns>
		public bool DataHasChanged(string propertyName)
		{
			try
			{
				if (string.IsNullOrEmpty(propertyName))
				{
					return false;
				}

				// An empty snapshot, as when no property carries ModelPropertyDataAttribute, makes
				// every property read as unchanged.
				if (mCachedValues == null || mCachedValues.Count == 0)
				{
					return false;
				}

                //查找目标属性信息
                PropertyInfo pKey = null;
				// Matching is by name only, taking the first snapshot entry with that name.
				foreach (PropertyInfo p in mCachedValues.Keys)
				{
					if (p.Name.Equals(propertyName))
					{
						pKey = p;
						break;
					}
				}

				// A name outside the snapshot, such as a read-only or unattributed property,
				// counts as unchanged.
				if (pKey == null)
				{
					return false;
				}

				return DataHasChanged(pKey);
			}
			catch (Exception ex)
			{
				throw new Exception(string.Format("Model.DataHasChanged(string propertyName)。\n关键：{0}\n原始：{1}", this.GetType()?.ToString() + ":" + propertyName, ex.GetRealException().Message));
			}
		}
		/// <summary>
		/// Treats null and DBNull.Value as the same empty state on either side, then falls back to
		/// Equals for non-empty values. Example: snapshot null and current DBNull.Value gives
		/// unchanged; snapshot 5m and current 5.00m also gives unchanged, because decimal equality
		/// ignores scale.
		/// </summary>
		private bool DataHasChanged(PropertyInfo property)
		{
			try
			{
				if (mCachedValues == null || mCachedValues.Count == 0)
				{
					return false;
				}

				if (!mCachedValues.Keys.Contains(property))
				{
					//不存在的属性名。
					return false;
				}

				// The getter runs once per GetValue call in this chain, up to three times for one
				// check.
				if (property.GetValue(this, null) == DBNull.Value)
				{
					if (mCachedValues[property] == DBNull.Value)
					{
						return false;
					}
					else if (mCachedValues[property] == null)
					{
						return false;
					}
					else
					{
						return true;
					}
				}
				else if (property.GetValue(this, null) == null)
				{
					if (mCachedValues[property] == DBNull.Value)
					{
						return false;
					}
					else if (mCachedValues[property] == null)
					{
						return false;
					}
					else
					{
						return true;
					}
				}
				else
				{
					// Equals is called on the current value, so a non-empty current value against
					// a null snapshot returns false and counts as changed; boxed value types
					// compare by value, so 3 against a snapshot of 3 is unchanged.
					if (property.GetValue(this, null).Equals(mCachedValues[property]))
					{
						return false;
					}
					else
					{
						return true;
					}
				}
			}
			catch (Exception ex)
			{
				throw new Exception(string.Format("Model.DataHasChanged()。\n关键：{0}\n原始：{1}", this.GetType(), ex.GetRealException().Message));
			}
		}

		/// <summary>
		/// 生成当前实例的属性值改变情况的字符串。
		/// </summary>
		/// <returns></returns>
		public virtual string DataEditReport()
		{
			try
			{
				// Without an edit session, or with no change, the report is empty.
				if (!DataHasChanged())
				{
					//如果没有修改，就返回空。
					return string.Empty;
				}

				//准备变化情况字符串
				StringBuilder sb = new StringBuilder();
				foreach (PropertyInfo p in this.GetType().GetProperties())
				{
					ModelPropertyCommonAttribute PropertyCommonA = System.Attribute.GetCustomAttribute(p, typeof(ModelPropertyCommonAttribute)) as ModelPropertyCommonAttribute;
					if (PropertyCommonA == null)
					{
						//没有注明数据特性的属性不处理
						continue;
					}
					
					ModelPropertyDataAttribute PropertyDataA = System.Attribute.GetCustomAttribute(p, typeof(ModelPropertyDataAttribute)) as ModelPropertyDataAttribute;
					if (PropertyDataA == null)
					{
						//没有注明数据特性的属性不处理
						continue;
					}

                    // Sys4Version is excluded by name, so a change confined to it makes
                    // DataHasChanged true yet can leave the report empty.
                    if (p.Name == "Sys4Version")
                    {
                        //版本号不考虑
                        continue;
                    }

					// p comes from the same type's GetProperties, so it matches the snapshot keys;
					// properties outside the snapshot read as unchanged.
					if (DataHasChanged(p))
					{
						sb.AppendLine(string.Format("【{0}】", PropertyCommonA.ChinaName));
						// For a changed property DataCached returns the snapshot value. Each
						// changed property yields three lines: the bracketed display name, then
						// the tab-indented original and current values, with null and DBNull.Value
						// both shown as NULL.
						if (DataCached(p.Name) == DBNull.Value || DataCached(p.Name) == null)
						{
							sb.AppendLine(string.Format("\t\t（原值）：NULL"));
						}
						else
						{
							sb.AppendLine(string.Format("\t\t（原值）：{0}", DataCached(p.Name)));
						}

						if (p.GetValue(this, null) == DBNull.Value || p.GetValue(this, null) == null)
						{
							sb.AppendLine(string.Format("\t\t（现值）：NULL"));
						}
						else
						{
							sb.AppendLine(string.Format("\t\t（现值）：{0}", p.GetValue(this, null)));
						}
					}
				}

				return sb.ToString();
			}
			catch (Exception ex)
			{
				throw new Exception(string.Format("Model.DataEditReport()。\n关键：{0}\n原始：{1}", this.GetType(), ex.GetRealException().Message));
			}
		}
		#endregion

		#region 获取信息
		/// <summary>
		/// 生成属性值的Info字符串信息。
		/// </summary>
		/// <param name="maxValueLength">单个属性显示最大长度</param>
		/// <returns></returns>
		public virtual string DataInfoReport(int maxValueLength)
		{
			// Needs no edit session: it lists the current value of each property carrying both
			// attributes, skipping Sys4Version, null, DBNull.Value and values whose text is empty.
			try
			{
				//准备信息字符串
				StringBuilder sb = new StringBuilder();
				foreach (PropertyInfo p in this.GetType().GetProperties())
				{
					ModelPropertyCommonAttribute PropertyCommonA = System.Attribute.GetCustomAttribute(p, typeof(ModelPropertyCommonAttribute)) as ModelPropertyCommonAttribute;
					if (PropertyCommonA == null)
					{
						//没有公共属性特性的属性不处理
						continue;
					}

					ModelPropertyDataAttribute PropertyDataA = System.Attribute.GetCustomAttribute(p, typeof(ModelPropertyDataAttribute)) as ModelPropertyDataAttribute;
					if (PropertyDataA == null)
					{
						//没有注明数据特性的属性不处理
						continue;
					}

                    if (p.Name == "Sys4Version")
                    {
                        //版本号不考虑
                        continue;
                    }

					//执行输出。
					if (p.GetValue(this, null) != DBNull.Value && p.GetValue(this, null) != null)
					{
						string sValue = string.Empty;
						// A ToString failure leaves sValue empty, which drops the property from
						// the report instead of failing the whole call.
						try
						{
                            sValue = p.GetValue(this, null).ToString();
						}
						catch
						{
                            // 什么都不需要处理。
						}

						if (!string.IsNullOrEmpty(sValue))
						{
							// With maxValueLength 5 and a 12-character value, the first 5
							// characters are kept and the note reports 7 omitted; zero or less
							// disables truncation.
							if (maxValueLength > 0 && sValue.Length > maxValueLength)
							{
								//指定了截取长度。
								int omittedLength = sValue.Length - maxValueLength;
								sValue = string.Format("{0}<更多...（省略{1}字）>", sValue.Substring(0, maxValueLength), omittedLength);
							}

							sb.AppendLine(string.Format("【{0}】={1}", PropertyCommonA.ChinaName, sValue));
						}

					}
				}

				return sb.ToString();
			}
			catch (Exception ex)
			{
				throw new Exception(string.Format("Model.DataInfoReport()。\n关键：{0}\n原始：{1}", this.GetType(), ex.GetRealException().Message));
			}
		}
		#endregion

		#region 数据修改所用的数据库函数。
		/// <summary>
		/// 生成用来执行Insert操作的命令模板。
		/// </summary>
		/// <returns></returns>
		public virtual string AE_GetInsertSqlString()
		{
			// Subclasses override these AE_ hooks to supply their statement and parameters; the
			// base versions give an empty command text and an empty parameter array.
			return string.Empty;
		}

		/// <summary>
		/// 获取执行Insert操作时用来添加或更改的参数对象组。
		/// </summary>
		/// <returns></returns>
		public virtual SqlParameter[] AE_GetInsertSqlParameters()
		{
			// 默认不需要传递任何参数。
			return new SqlParameter[] { };
		}

		/// <summary>
		/// 生成用来执行Delete操作的命令模板。
		/// </summary>
		/// <returns></returns>
		public virtual string AE_GetDeleteSqlString()
		{
			return string.Empty;
		}

		/// <summary>
		/// 生成查找数据的查询语句模板。
		/// </summary>
		/// <returns></returns>
		public virtual string AE_GetPrimaryKeySqlString()
		{
			// 默认是查找全部。
			return string.Empty;
		}

		/// <summary>
		/// 生成用来查找数据对象所用的参数对象组。
		/// </summary>
		/// <returns></returns>
		public virtual SqlParameter[] AE_GetPrimaryKeySqlParameters()
		{
			// 默认是加载全部。
			return new SqlParameter[] { };
		}
		#endregion
	}
}
