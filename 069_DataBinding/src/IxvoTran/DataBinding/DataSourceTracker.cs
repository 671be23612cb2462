using System;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Data.Common;

namespace IxvoTran.DataBinding
{
	/// <summary>
	/// Tracks data between an object collection that is used as a source and a collection used as data target.
	/// </summary>
	public partial class DataSourceTracker
	{
		#region Data source tracker constructors

		/// <summary>
		/// The item type is taken from the first source item, so an empty source leaves it null
		/// until SetSourceType or a later lookup supplies it.
		/// </summary>
		private DataSourceTracker(IList sourceItems, DataBinder dataBinder, bool keepInSync)
		{
			this.dataBinder = dataBinder;
			this.keepInSync = keepInSync;
			this.sourceItems = sourceItems;
			targetItems = null;

			sourceProperties = GetPropertiesOf(sourceItems);
			// Both maps pair each source item with its target item and back; TrackItems adds to
			// them, so an item tracked twice throws on the duplicate key.
			snapShots = new Dictionary<object, object>(new ObjectReferenceComparer());
			reversedSnapshots = new Dictionary<object, object>(new ObjectReferenceComparer());

			// init the source and target types
			sourceItemType = sourceItems.Count > 0 ? sourceItems[0].GetType() : null;
			targetItemType = null;

			targetFactory = null;

			sourceProps = new Dictionary<string, List<BoundProperty>>();
			tgtProps = new Dictionary<string, List<BoundProperty>>();
			idField = string.Empty;

			// monitor changes in source collection
			if (keepInSync)
			{
				IBindingList bindingData = sourceItems as IBindingList;
				if (bindingData != null)
				{
					bindingData.ListChanged += OnDataListChanged;
				}
			}
		}

		/// <summary>
		/// The copy shares the mapping dictionaries, snapshots and collections with the original,
		/// so changes through either tracker affect both; it also subscribes its own ListChanged
		/// handler.
		/// </summary>
		private DataSourceTracker(DataSourceTracker original)
		{
			this.dataBinder = original.dataBinder;
			this.keepInSync = original.keepInSync;
			this.sourceItems = original.sourceItems;
			this.targetItems = original.targetItems;
			this.sourceProperties = original.sourceProperties;
			this.snapShots = original.snapShots;
			this.reversedSnapshots = original.reversedSnapshots;

			// init the source and target types
			this.sourceItemType = original.sourceItemType;
			this.targetItemType = original.targetItemType;

			this.targetFactory = original.targetFactory;

			this.idField = original.IdField;
			this.sourceProps = original.sourceProps;
			this.tgtProps = original.tgtProps;
			this.tgtContext = original.tgtContext;

			// monitor changes in source collection
			if (keepInSync)
			{
				IBindingList bindingData = sourceItems as IBindingList;
				if (bindingData != null)
				{
					bindingData.ListChanged += OnDataListChanged;
				}
			}
		}

		#endregion

		#region DataSourceTracker creation methods
		/// <summary>
		/// Creates a data source tracker for an object collection.
		/// </summary>
		/// <param name="dataSource">The object that contains the data.</param>
		/// <param name="dataBinder">The underlying data binder.</param>
		/// <param name="keepInSync">True for listening for changes in the source.</param>
		/// <returns>A DataSourceTracker instance tracking the specified collection.</returns>
		public static DataSourceTracker CreateTracker(object dataSource, DataBinder dataBinder, bool keepInSync)
		{
			return CreateTracker(dataSource, "", dataBinder, keepInSync);
		}
		/// <summary>
		/// Creates a data source tracker for an object collection.
		/// </summary>
		/// <param name="dataSource">The object that contains the data.</param>
		/// <param name="dataMember">A string specifying a member of dataSource that contains the target collection.</param>
		/// <param name="dataBinder">The underlying data binder.</param>
		/// <param name="keepInSync">True for listening for changes in the source.</param>
		/// <returns>A DataSourceTracker instance tracking the specified collection.</returns>
		public static DataSourceTracker CreateTracker(object dataSource, string dataMember, DataBinder dataBinder, bool keepInSync)
		{
			IList collection = GetListData(dataSource, dataMember);
			if (collection != null)
			{
				return new DataSourceTracker(collection, dataBinder, keepInSync)
				{
					bindingSource = dataSource,
				};
			}
			return null;
		}
		/// <summary>
		/// Performs a shallow copy of this data source tracker.
		/// </summary>
		public DataSourceTracker Clone()
		{
			return new DataSourceTracker(this);
		}
		#endregion

		#region Properties

		/// <summary>
		/// Gets the underlying source collection.
		/// </summary>
		public IList SourceItems
		{
			get { return sourceItems; }
		}
		/// <summary>
		/// Gets or sets the underlying target collection.
		/// </summary>
		public IList TargetItems
		{
			get { return targetItems; }
			set { targetItems = value; }
		}
		#endregion

		#region Data property management

		/// <summary>
		/// Enables setting the value of a target property from the value of a source property and vice versa.
		/// </summary>
		/// <param name="sourceMember">A string specifying the name of a property of the source collection.</param>
		/// <param name="targetMember">A string specifying the name of a property of the target collection.</param>
		public void AddProperty(string sourceMember, string targetMember)
		{
			AddProperty(sourceMember, targetMember, PropertyType.Value, null);
		}
		/// <summary>
		/// Enables setting the value of a target property from the value of a source property and vice versa.
		/// </summary>
		/// <param name="sourceMember">A string specifying the name of a property of the source collection.</param>
		/// <param name="targetMember">A string specifying the name of a property of the target collection.</param>
		/// <param name="propertyType">An enumeration value specifying the type of the data bound to the source property.</param>
		/// <param name="tracker">The data source tracker associated with the target collection.</param>
		public void AddProperty(string sourceMember, string targetMember, PropertyType propertyType, DataSourceTracker tracker)
		{
			// The target context is prefixed to the member so mappings registered under a context
			// resolve to a path inside the target item.
			targetMember = tgtContext + targetMember;

			BoundProperty bp = new BoundProperty(sourceMember, targetMember, propertyType, tracker);

			if (!sourceProps.ContainsKey(sourceMember))
				sourceProps.Add(sourceMember, new List<BoundProperty>());
			sourceProps[sourceMember].Add(bp);

			if (!tgtProps.ContainsKey(targetMember))
				tgtProps.Add(targetMember, new List<BoundProperty>());
			tgtProps[targetMember].Add(bp);
		}
		/// <summary>
		/// Enables setting the values of source properties from the values of target properties and vice versa.
		/// </summary>
		/// <param name="properties">A collection of properties that describes the matching between the source
		/// and target properties.</param>
		public void AddProperties(List<BoundProperty> properties)
		{
			foreach (BoundProperty bp in properties)
			{
				// Entries whose target is the context-indices marker are skipped and never become
				// mappings.
				if (bp.TargetMember == contextIndices)
					continue;

				// An empty source member is only meaningful for many-to-many mappings, where it is
				// replaced by a name derived from the target member; other empty mappings are
				// dropped.
				if (bp.SourceMember == "" && bp.PropertyType != PropertyType.ManyToMany)
					continue;

				if (bp.SourceMember == "")
					bp.SourceMember = itemsMember + bp.TargetMember;

				if (!sourceProps.ContainsKey(bp.SourceMember))
					sourceProps.Add(bp.SourceMember, new List<BoundProperty>());
				sourceProps[bp.SourceMember].Add(bp);

				if (!tgtProps.ContainsKey(bp.TargetMember))
					tgtProps.Add(bp.TargetMember, new List<BoundProperty>());
				tgtProps[bp.TargetMember].Add(bp);
			}
		}

		#endregion

		#region Data transfer methods


		/// <summary>
		/// Copies the data from the bound property values to the target collection.
		/// </summary>
		/// <param name="param">Caller-specific parameter passed to the data binding handler.</param>
		public void ReadSourceItems(object param)
		{
			if (targetItems == null)
				throw new InvalidOperationException("Target data collection is not specified");

			// The target collection is cleared first, so each load rebuilds all targets from the
			// current source items.
			targetItems.Clear();
			snapShots.Clear();
			reversedSnapshots.Clear();
			foreach (object source in sourceItems)
			{
				object target = AppendTarget(source, param);
				TrackItems(source, target);
			}
			if (BindComplete != null)
				BindComplete(this, EventArgs.Empty);
		}
		/// <summary>
		/// Copies the data from the object collection to the bound property values.
		/// </summary>
		/// <param name="delayManyToMany">Indicates whether to complete ManyToMany
		/// binding later, after the own-side collections are loaded.</param>
		public void ReadTargetItems(bool delayManyToMany)
		{
			if (delayManyToMany)
				delayedBindings = new List<DelayedRelationUpdate>();

			if (sourceItems == null)
				throw new InvalidOperationException("Data source collection is not specified");

			// Items are removed one at a time rather than cleared, so a binding list raises a
			// change per row.
			while (sourceItems.Count > 0)
				sourceItems.RemoveAt(0);

			snapShots.Clear();
			reversedSnapshots.Clear();
			IBindingList bindingData = keepInSync ? sourceItems as IBindingList : null;
			if (bindingData != null)
				bindingData.ListChanged -= OnDataListChanged;
			try
			{
				foreach (object target in targetItems)
				{
					object source = StoreTarget(target, delayManyToMany);
					TrackItems(source, target);
				}
			}
			finally
			{
				if (bindingData != null)
					bindingData.ListChanged += OnDataListChanged;
			}

			// Edits are pushed to the database only when an adapter is set and a DataSet can be
			// reached directly or through a BindingSource.
			if (DataAdapter != null)
			{
				DataSet dataSet = bindingSource as DataSet;
				if (dataSet == null && bindingSource is BindingSource)
					dataSet = (bindingSource as BindingSource).DataSource as DataSet;

				if (dataSet != null)
					DataAdapter.Update(dataSet);
			}
		}

		internal void FlushDelayedUpdates()
		{
			// Null when the last ReadTargetItems call did not delay many-to-many bindings.
			if (delayedBindings == null)
				return;

			foreach (DelayedRelationUpdate link in delayedBindings)
			    WriteManyToMany(link.SourceItem, link.TargetItem, link.Property, link.Descriptor);

			delayedBindings.Clear();
			delayedBindings = null;
		}

		#endregion

		#region Source and Target type management

		/// <summary>
		/// Sets the type used to create items for the source collection.
		/// </summary>
		/// <param name="type">The type of the items added to the source collection.</param>
		public void SetSourceType(Type type)
		{
			sourceItemType = type;
		}
		private Type GetSourceItemType()
		{
			if (sourceItemType == null)
				sourceItemType = sourceItems.Count > 0 ? sourceItems[0].GetType() : null;
			return sourceItemType;
		}
		/// <summary>
		/// Sets the type used to create items for the target collection.
		/// </summary>
		/// <param name="type">The type of the items added to the target collection.</param>
		public void SetTargetType(Type type)
		{
			targetItemType = type;
		}
		/// <summary>
		/// Sets the factory used to create items for the target collection.
		/// </summary>
		/// <param name="factory">The factory used to create items for the target collection.</param>
		public void SetTargetFactory(IItemFactory factory)
		{
			targetFactory = factory;
		}

		#endregion

		#region Collection processing methods

		private static IList GetListData(object dataSource, string dataMember)
		{
			if (dataSource == null)
				return null;

			// With no member, IListSource is tried before IList, so a DataSet or DataTable yields
			// its default list.
			if (string.IsNullOrEmpty(dataMember))
			{
				IListSource listSource = dataSource as IListSource;
				if (listSource != null)
				{
					return listSource.GetList();
				}

				IList list = dataSource as IList;
				if (list != null)
					return list;

				return null;
			}
			PropertyDescriptor pd = GetPropertyDescriptor(dataSource, dataMember);
			IList res = null;

			if (pd != null)
				res = GetListData(pd.GetValue(dataSource), "");

			// Falls back to ListBindingHelper when the member is not a property holding a list,
			// such as a table name inside a DataSet.
			if (res == null)
				res = ListBindingHelper.GetList(dataSource, dataMember) as IList;
			return res;
		}
		private static PropertyDescriptor GetPropertyDescriptor(object dataSource, string dataMember)
		{
			return TypeDescriptor.GetProperties(dataSource).Find(dataMember, false);
		}
		private PropertyDescriptorCollection GetPropertiesOf(IList list)
		{
			ITypedList typedList = list as ITypedList;
			if (typedList != null)
			{
				return typedList.GetItemProperties(null);
			}

			if (list.Count > 0)
			{
				return TypeDescriptor.GetProperties(list[0]);
			}

			return null;
		}
		/// <summary>
		/// A binding list creates the row itself through AddNew; otherwise a new instance of the
		/// source item type is added, or null is returned when that type is unknown.
		/// </summary>
		private object GetNewSourceItem()
		{
			IBindingList bindingList = sourceItems as IBindingList;
			if (bindingList != null)
				return bindingList.AddNew();
			else if (GetSourceItemType() != null)
			{
				object newItem = TypeDescriptor.CreateInstance(null, GetSourceItemType(), null, null);
				sourceItems.Add(newItem);
				return newItem;
			}
			return null;
		}
		/// <summary>
		/// EndEdit commits a row started by AddNew, so it is called after all values are copied.
		/// </summary>
		private object StoreTarget(object target, bool delayManyToMany)
		{
			object source = GetNewSourceItem();
			StoreTarget(source, target, delayManyToMany);
			IEditableObject editableSource = source as IEditableObject;
			if (editableSource != null)
				editableSource.EndEdit();
			return source;
		}
		private object GetNewTargetItem(object source)
		{
			// A factory takes priority over the target item type; the object passed to it comes
			// from the caller.
			if (targetFactory != null)
				return targetFactory.AddItem(targetItems, source);

			if (targetItemType != null)
			{
				object newItem = TypeDescriptor.CreateInstance(null, targetItemType, null, null);
				targetItems.Add(newItem);
				return newItem;
			}

			throw new InvalidOperationException(
				"Cannot instantiate target collection items.\n" +
				"Specify the target item type or provide an IItemFactory implementation.");
		}
		private object AppendTarget(object source, object param)
		{
			object target = GetNewTargetItem(param);
			AppendTargetValues(source, target);
			return target;
		}
		private void StoreTarget(object source, object target, bool delayManyToMany)
		{
			foreach (string tm in tgtProps.Keys)
			{
				foreach (BoundProperty bp in tgtProps[tm])
				{
					string sm = bp.SourceMember;

					PropertyDescriptor sourceProp = GetPropertyDescriptor(source, sm);
					PropertyDescriptor targetProp;

					// For the position marker the source receives the 1-based index of the target,
					// e.g. the third target item stores 3.
					if (tm == contextPosition)
					{
						int sidx = targetItems.IndexOf(target);
						sourceProp.SetValue(source, sidx + 1);
					}
					else
					{
						targetProp = GetPropertyDescriptor(target, tm);

						if (targetProp == null)
							targetProp = new ReflectedPropertyDescriptor(target.GetType(), tm);
						// Image-typed members are accessed through ImagePropertyDescriptor rather than as
						// plain properties.
						if (targetProp.PropertyType == typeof(Image))
							targetProp = new ImagePropertyDescriptor(target.GetType(), tm);

						// Relation mappings without a linked tracker are skipped; only value
						// mappings work without one.
						if (bp.PropertyType != PropertyType.Value && bp.Tracker == null)
							continue;

						switch (bp.PropertyType)
						{
							case PropertyType.Value:
								if (sourceProp != null)
								{
									object targetValue = targetProp.GetValue(target);
									TypeConverter converter = targetProp.Converter;
									// A converter is used only when the types differ and the value
									// is not null; otherwise the value is assigned as is.
									if (targetValue != null &&
										!sourceProp.PropertyType.Equals(targetProp.PropertyType) &&
										converter != null && converter.CanConvertTo(sourceProp.PropertyType))
										sourceProp.SetValue(source, converter.ConvertTo(targetValue, sourceProp.PropertyType));
									else
										sourceProp.SetValue(source, targetValue);
								}
								break;
							case PropertyType.ManyToOne:
							{
								object foreignKey = targetProp.GetValue(target);
								if (foreignKey != null)
								{
									// Relations map objects by position: the referenced target's
									// index in the linked tracker's targets selects the source
									// item at the same index.
									int idx = bp.Tracker.TargetItems.IndexOf(foreignKey);
									object foreignData = bp.Tracker.SourceItems[idx];
									PropertyDescriptor idProp = GetPropertyDescriptor(foreignData, bp.Tracker.IdField);
									sourceProp.SetValue(source, idProp.GetValue(foreignData));
								}
								else
								{
									// A missing reference is stored as DBNull so data rows accept
									// it.
									sourceProp.SetValue(source, DBNull.Value);
								}
							}
							break;

							case PropertyType.ManyToMany:
								if (delayManyToMany)
									delayedBindings.Add(new DelayedRelationUpdate(source, target, bp, targetProp));
								else
									WriteManyToMany(source, target, bp, targetProp);
								break;

							case PropertyType.Reference:
							{
								int idx = bp.Tracker.TargetItems.IndexOf(targetProp.GetValue(target));
								sourceProp.SetValue(source, bp.Tracker.SourceItems[idx]);
							}
							break;
							case PropertyType.Collection:
							{
								IList sourceCollection = sourceProp.GetValue(source) as IList;
								IList targetCollection = targetProp.GetValue(target) as IList;

								if (sourceCollection == null || targetCollection == null)
									throw new InvalidCastException(sourceProp.Name + " is not DataItem collection");

								sourceCollection.Clear();
								foreach (object foreignData in targetCollection)
								{
									int idx = bp.Tracker.TargetItems.IndexOf(foreignData);
									sourceCollection.Add(bp.Tracker.SourceItems[idx]);
								}
							}
							break;
						}
					}
				}
			}
		}

		private void WriteManyToMany(object source, object target, BoundProperty bp, PropertyDescriptor targetProp)
		{
			IList foreignSrc = bp.Tracker.SourceItems;
			IList foreignTgt = bp.Tracker.TargetItems;
			string foreignIdName = bp.Tracker.IdField;
			DataSet dataSet = bindingSource as DataSet;
			if (dataSet == null && bindingSource is BindingSource)
				dataSet = (bindingSource as BindingSource).DataSource as DataSet;
			if (dataSet == null)
				throw new InvalidOperationException("The ManyToMany binding does not have access to the data set.");
			DataTable table = dataSet.Tables[bp.ManyToManyTable];
			if (table == null)
				throw new InvalidOperationException("Cannot find table " + bp.ManyToManyTable);

			object srcId = GetPropertyDescriptor(source, idField).GetValue(source);

			// Link rows are matched by column 1 holding the owner id and column 2 the foreign id;
			// existing rows for this owner are removed backwards so removal does not shift
			// unvisited indexes.
			if (table.Rows.Count > 0)
			{
				for (int m = table.Rows.Count - 1; m >= 0; m--)
				{
					if (table.Rows[m].RowState != DataRowState.Deleted && srcId.Equals(table.Rows[m][1]))
						table.Rows[m].Delete();
				}
			}

			IList mt = targetProp.GetValue(target) as IList;
			if (mt == null)
				throw new InvalidCastException(targetProp.Name + " does not represent a collection");

			foreach (object item in mt)
			{
				int index = foreignTgt.IndexOf(item);
				object foreignItem = foreignSrc[index];
				// Column 0 is left null for the table to fill, e.g. an auto-increment key.
				object[] newRow = new object[]
				{
					null,
					srcId,
					GetPropertyDescriptor(foreignItem, foreignIdName).GetValue(foreignItem)
				};
				table.Rows.Add(newRow);
			}
		}

		private void AppendTargetValues(object source, object target)
		{
			foreach (string sm in sourceProps.Keys)
			{
				foreach (BoundProperty bp in sourceProps[sm])
				{
					string tm = bp.TargetMember;
					object current = target;
					// A target member with the context-indices marker is a '-'-separated path:
					// numeric parts index a collection and others name properties; the last part
					// is the member to set.
					if (tm.Contains(contextIndices))
					{
						string[] indices = tm.Split(new char[] { contextIndices[0] }, StringSplitOptions.RemoveEmptyEntries);
						tm = indices[indices.Length - 1];
						for (int m = 0; m < indices.Length - 1; m++)
						{
							int idx = 0;
							if (int.TryParse(indices[m], out idx))
							{
								IList collection = current as IList;
								if (collection == null)
									collection = GetPropertyDescriptor(current, itemsMember).GetValue(current) as IList;
								current = collection[idx];
							}
							else
							{
								current = GetPropertyDescriptor(current, indices[m]).GetValue(current);
							}
						}
					}

					PropertyDescriptor sourceProp = GetPropertyDescriptor(source, sm);
					PropertyDescriptor targetProp = GetPropertyDescriptor(current, tm);

					// Read-only or unknown members fall back to reflection, which can reach
					// non-public properties; the position marker is left without a descriptor.
					if (targetProp == null || targetProp.IsReadOnly)
					{
						if (tm != contextPosition)
							targetProp = new ReflectedPropertyDescriptor(current.GetType(), tm);
					}

					if (targetProp != null)
					{
						if (targetProp.PropertyType == typeof(Image))
							targetProp = new ImagePropertyDescriptor(current.GetType(), tm);

						if (bp.PropertyType == PropertyType.Value)
						{
							// The position and visible markers have no source property, so the
							// source item itself becomes the value.
							if (sourceProp != null || sm == contextPosition || sm == contextVisible)
							{
								object sourceValue = null;
								Type sourceType = null;

								if (sourceProp != null)
								{
									sourceValue = sourceProp.GetValue(source);
									sourceType = sourceProp.PropertyType;
								}
								else
								{
									sourceValue = source;
									sourceType = source.GetType();
								}

								// DBNull becomes null on the target; otherwise the target
								// converter is tried first, then the source converter, then direct
								// assignment.
								if (DBNull.Value.Equals(sourceValue))
									targetProp.SetValue(current, null);
								else if (!targetProp.PropertyType.Equals(sourceType) && targetProp.Converter != null &&
									targetProp.Converter.CanConvertFrom(sourceType))
									targetProp.SetValue(current, targetProp.Converter.ConvertFrom(sourceValue));
								else if (sourceProp != null && !targetProp.PropertyType.Equals(sourceType) &&
									sourceProp.Converter != null && sourceProp.Converter.CanConvertTo(targetProp.PropertyType))
									targetProp.SetValue(current, sourceProp.Converter.ConvertTo(sourceValue, targetProp.PropertyType));
								else
									targetProp.SetValue(current, sourceValue);
							}
						}
						else if (bp.Tracker != null)
						{
							IList foreignSrc = bp.Tracker.SourceItems;
							IList foreignTgt = bp.Tracker.TargetItems;
							string foreignIdName = bp.Tracker.IdField;

							switch (bp.PropertyType)
							{
								case PropertyType.ManyToOne:
									{
										object foreignKey = sourceProp.GetValue(source);
										// DBNull keys, or keys without a matching foreign id,
										// clear the target reference.
										object foreignData = DBNull.Value.Equals(foreignKey) ? null : FindDataWithId(foreignSrc, foreignIdName, foreignKey);
										if (foreignData != null)
										{
											int index = foreignSrc.IndexOf(foreignData);
											targetProp.SetValue(current, foreignTgt[index]);
										}
										else
										{
											targetProp.SetValue(current, null);
										}
									}
									break;

								case PropertyType.ManyToMany:
									{
										DataSet dataSet = bindingSource as DataSet;
										if (dataSet == null && bindingSource is BindingSource)
											dataSet = (bindingSource as BindingSource).DataSource as DataSet;
										if (dataSet == null)
											throw new InvalidOperationException("The ManyToMany binding does not have access to the data set.");
										DataTable table = dataSet.Tables[bp.ManyToManyTable];
										if (table == null)
											throw new InvalidOperationException("Cannot find table " + bp.ManyToManyTable);

										object mainKeyValue = GetPropertyDescriptor(source, idField).GetValue(source);
										IList mt = targetProp.GetValue(current) as IList;
										if (mt == null)
											throw new InvalidCastException(targetProp.Name + " does not represent a collection");
										// The target collection is rebuilt from the link table
										// each time; links with no matching foreign item are
										// dropped.
										mt.Clear();
										foreach (DataRow linkRow in table.Rows)
										{
											if (linkRow.RowState != DataRowState.Deleted && mainKeyValue.Equals(linkRow[1]))
											{
												object foreignData = FindDataWithId(foreignSrc, foreignIdName, linkRow[2]);
												if (foreignData != null)
												{
													int idx = foreignSrc.IndexOf(foreignData);
													mt.Add(foreignTgt[idx]);
												}
											}
										}
									}
									break;

								case PropertyType.LongProperty:
									{
										// Master-detail: the target's items become the linked
										// tracker's targets of the source item's related rows, and
										// the target learns those rows as its data.
										IList related = sourceProp.GetValue(source) as IList;
										IList targetItems = GetPropertyDescriptor(current, itemsMember).GetValue(current) as IList;
										if (related == null || targetItems == null)
											throw new InvalidCastException(sourceProp.Name + " does not represent a collection");

										targetItems.Clear();
										foreach (object row in related)
										{
											int idx = IndexOf(row, foreignSrc);
											if (idx != -1)
												targetItems.Add(foreignTgt[idx]);
										}

										BindingTarget targetItem = current as BindingTarget;
										if (targetItem != null)
										{
											targetItem.CollectionLoaded(targetItems);
											targetItem.CollectionLoaded(targetItems, related);
										}
									}
									break;

								case PropertyType.Reference:
									{
										int idx = foreignSrc.IndexOf(sourceProp.GetValue(source));
										targetProp.SetValue(current, foreignTgt[idx]);
									}
									break;

								case PropertyType.Collection:
									{
										object collectionSource = null;
										// This member name means the source item itself is the
										// collection.
										if (sm == itemsMember)
											collectionSource = source;
										else if (sourceProp != null)
											collectionSource = sourceProp.GetValue(source);
										IList sourceCollection = collectionSource as IList;
										IList targetCollection = targetProp.GetValue(current) as IList;

										if (sourceCollection == null || targetCollection == null)
											throw new InvalidCastException(sourceProp.Name + " does not represent a collection");

										targetCollection.Clear();
										foreach (object foreignData in sourceCollection)
										{
											// Unmatched items are skipped rather than raising an
											// error.
											int idx = IndexOf(foreignData, foreignSrc);

											if (idx != -1)
												targetCollection.Add(foreignTgt[idx]);
										}

										BindingTarget targetItem = current as BindingTarget;
										if (targetItem != null)
										{
											// Both notifications fire, the second also carrying
											// the source collection.
											targetItem.CollectionLoaded(targetCollection);
											targetItem.CollectionLoaded(targetCollection, sourceCollection);
										}
									}
									break;
							}
						}
					}
				}
			}
		}

		private object FindDataWithId(IList list, string idField, object refValue)
		{
			foreach (object foreignItem in list)
			{
				object foreignId = GetPropertyDescriptor(foreignItem, idField).GetValue(foreignItem);
				if (foreignId.Equals(refValue))
					return foreignItem;
			}
			return null;
		}
		/// <summary>
		/// Tries list equality, then Equals per item, then for DataView lists matches a DataRowView
		/// by its underlying row, since different views of one row are distinct objects.
		/// </summary>
		private int IndexOf(object value, IList list)
		{
			// quick check
			int index = list.IndexOf(value);
			if (index != -1)
				return index;

			// worst case
			index = -1;
			foreach (object item in list)
			{
				index++;
				if (value.Equals(item))
					return index;
			}

			// last, but not least
			DataRowView drv = value as DataRowView;
			if (drv != null && list is DataView)
			{
				index = -1;
				foreach (DataRowView drvItem in list as DataView)
				{
					index++;
					if (drv.Row == drvItem.Row)
						return index;
				}
			}

			return -1;
		}

		#endregion

		#region Tracking state changes management

		private void TrackPropValueChanges(object source)
		{
			INotifyPropertyChanged notifyPropertyChanged = source as INotifyPropertyChanged;
			if (notifyPropertyChanged != null)
			{
				notifyPropertyChanged.PropertyChanged += OnSourcePropertyChanged;
				return;
			}

			foreach (string sourceProperty in sourceProps.Keys)
			{
				PropertyDescriptor sourceProp = GetPropertyDescriptor(source, sourceProperty);
				if (sourceProp != null && sourceProp.SupportsChangeEvents)
				{
					sourceProp.AddValueChanged(source, new EventHandler(OnPropertyValueChanged));
				}
			}
		}
		private void UntrackPropValueChanges(object source)
		{
			INotifyPropertyChanged notifyPropertyChanged = source as INotifyPropertyChanged;
			if (notifyPropertyChanged != null)
			{
				notifyPropertyChanged.PropertyChanged -= OnSourcePropertyChanged;
				return;
			}

			foreach (string sourceProperty in sourceProps.Keys)
			{
				PropertyDescriptor sourceProp = GetPropertyDescriptor(source, sourceProperty);
				if (sourceProp != null && sourceProp.SupportsChangeEvents)
				{
					sourceProp.RemoveValueChanged(source, new EventHandler(OnPropertyValueChanged));
				}
			}
		}

		private void OnSourcePropertyChanged(object sender, PropertyChangedEventArgs e)
		{
		}

		private void OnPropertyValueChanged(object sender, EventArgs e)
		{
		}

		private void TrackChangesIn(object source)
		{
			INotifyPropertyChanged npc = source as INotifyPropertyChanged;
			if (npc != null)
			{
				npc.PropertyChanged += OnPropertyChanged;
				return;
			}
		}
		private void UntrackChangesIn(object source)
		{
			INotifyPropertyChanged npc = source as INotifyPropertyChanged;
			if (npc != null)
			{
				npc.PropertyChanged -= OnPropertyChanged;
				return;
			}
		}
		private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
		}

		private void OnDataListChanged(object sender, ListChangedEventArgs e)
		{
			if (e.ListChangedType == ListChangedType.ItemAdded)
			{
				// Only added items are handled; the target is created but its values are not
				// copied here.
				object source = (sender as IBindingList)[e.NewIndex];
				object target = GetNewTargetItem(source);
				TrackItems(source, target);
			}
		}

		private void TrackItems(object source, object target)
		{
			// Throws if the source or target is already tracked.
			snapShots.Add(source, target);
			reversedSnapshots.Add(target, source);

			if (keepInSync)
			{
				TrackPropValueChanges(source);
				TrackChangesIn(target);
			}
		}

		/// <summary>
		/// Occurs whenever the bindings are completed.
		/// </summary>
		public event EventHandler BindComplete;

		#endregion

		#region Internal properties
		/// <summary>
		/// Gets or sets the underlying database adapter.
		/// </summary>
		internal DataAdapter DataAdapter
		{
			get { return dataAdapter; }
			set { dataAdapter = value; }
		}
		/// <summary>
		/// Gets or sets the context of the target collection.
		/// </summary>
		public string TargetContext
		{
			get { return tgtContext; }
			set { tgtContext = value; }
		}
		/// <summary>
		/// Gets the underlying data binder.
		/// </summary>
		public DataBinder DataBinder
		{
			get { return dataBinder; }
		}
		/// <summary>
		/// Gets or sets the name of the property that holds an unique ID in data source items.
		/// </summary>
		public string IdField
		{
			get { return idField; }
			set { idField = value; }
		}
		/// <summary>
		/// Gets the propery mapping associated with the tracker.
		/// </summary>
		public Dictionary<string, List<BoundProperty>> Properties
		{
			get { return tgtProps; }
		}
		#endregion

		#region Data fields

		private object bindingSource;

		private IList sourceItems;
		private IList targetItems;
		private PropertyDescriptorCollection sourceProperties;

		private Type sourceItemType;
		private Type targetItemType;
		private IItemFactory targetFactory;

		private Dictionary<object, object> snapShots;
		private Dictionary<object, object> reversedSnapshots;

		private Dictionary<string, List<BoundProperty>> sourceProps;
		private Dictionary<string, List<BoundProperty>> tgtProps;

		private string tgtContext = "";

		private DataBinder dataBinder;

		private bool keepInSync;

		private string idField;

		private DataAdapter dataAdapter;

		private List<DelayedRelationUpdate> delayedBindings;


		/// <summary>
		/// Despite the name, this uses Equals and GetHashCode, so items with overridden equality
		/// share a key.
		/// </summary>
		private class ObjectReferenceComparer : IEqualityComparer<object>
		{
			public new bool Equals(object x, object y)
			{
				return object.Equals(x, y);
			}

			public int GetHashCode(object obj)
			{
				return obj.GetHashCode();
			}
		}

		#endregion
	}
}

internal class DelayedRelationUpdate
{
    internal object SourceItem;
    internal object TargetItem;
    internal IxvoTran.DataBinding.BoundProperty Property;
    internal System.ComponentModel.PropertyDescriptor Descriptor;

    internal DelayedRelationUpdate(object src, object tgt,
        IxvoTran.DataBinding.BoundProperty pBp, System.ComponentModel.PropertyDescriptor pSrcProp)
    {
        SourceItem = src;
        TargetItem = tgt;
        Property = pBp;
        Descriptor = pSrcProp;
    }
}
