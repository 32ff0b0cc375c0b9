/*
 * Serves as the base for databases whose derived type exposes an Entities list and component
 * lists, either as its own properties or inside a Components property. Init finds these lists by
 * reflection and keeps the entity list plus an id map. It also builds one table per component
 * type, keyed by the list's element type, and can register each component with ComponentManager.
 * Later adds and removals keep the list, the map and the tables in step. Lookups by entity id go
 * through the map, while lookups by component id scan the tables or each entity's id list. Init
 * must run before any other member, since the list, map and tables are only set up there.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace PRIDEREN.Data
{
    public interface IStaticDB : IDatabase
    {
        void Init(bool force = false, bool registerComponents = true);
        void AddEntities(IList<Entity> entities);
        void AddEntity(Entity entity);
        IList GetComponentTable(Type type);
        IEnumerable<T> GetComponentTable<T>() where T : class, IComponent;
        IComponent AddComponent(Entity entity, Type type);
        void AddComponent(Entity entity, IComponent component, bool registerComponent = true);
        Entity GetParentEntity(string componentId);
        string GetParentEntityId(string componentId);
        IList<string> GetComponents(string entityId);
        Entity GetEntity(string entityId);
        IEnumerable<Entity> GetEntities();
        T GetComponent<T>(string componentId) where T : class, IComponent;
        IComponent FindComponent(string componentId);
        T GetEntityComponent<T>(string entityId) where T : class, IComponent;
        Entity CreateEntity(string entityName, string[] tags, params Type[] components);
        void RemoveComponent(IComponent component);
        void RemoveEntity(Entity entity);
    }

    public abstract class StaticDB: IStaticDB
    {
        /// <summary>
        /// Holds the parameterless overload of Entity.AddComponent, looked up once for all
        /// instances; AddComponent(Entity, Type) closes it over the requested type.
        /// </summary>
        private static readonly MethodInfo EntityAddComponent;

        static StaticDB()
        {
            EntityAddComponent = typeof(Entity).GetMethod("AddComponent", new Type[0]);
        }

        /// <summary>
        /// Maps each component type to the list object read from its property, so adding to a table
        /// also changes the list that property exposes.
        /// </summary>
        private readonly Dictionary<Type, IList> _componentTables = new Dictionary<Type, IList>();

        private IList<Entity> _internalEntities;
        private Dictionary<string, Entity> _internalEntitiesMap;

        private const string EntitiesProperty = "Entities";
        private const string ComponentsProperty = "Components";

        private bool _initialized;

        protected StaticDB()
        {
        }

        public bool Initialized { get { return _initialized; } }

        public IEnumerator<PRIDEREN.Service.IServiceRequestStatus> Initialize()
        {
            Init();
            yield return PRIDEREN.Service.ServiceRequestStatus.Success;
        }

        public void Reset()
        {
            // Only clears the flag; the lists stay in place until the next Init, which clears and
            // rebuilds the tables and the map.
            _initialized = false;
        }

        public void Init(bool force = false, bool registerComponents = true)
        {
            // force rebuilds the map and tables from the current property values even when the
            // database is already initialized.
            if (_initialized && !force)
            {
                return;
            }

            _componentTables.Clear();

            var type = GetType();
            var entitiesProperty = type.GetProperty(EntitiesProperty);
            // Precondition: the derived type declares a public Entities property, otherwise
            // entitiesProperty is null and GetValue throws.
            _internalEntities = entitiesProperty.GetValue(this, null) as IList<Entity>;
            if (_internalEntities == null)
            {
                _internalEntities = new List<Entity>();
                entitiesProperty.SetValue(this, _internalEntities, null);
            }
            // ToDictionary throws on duplicate or null ids, so every loaded entity needs a unique,
            // non-null id.
            _internalEntitiesMap = _internalEntities.ToDictionary(x => x.Id, x => x);
            var componentsProperty = type.GetProperty(ComponentsProperty);

            PropertyInfo[] properties = null;
            object instance = null;
            // With a Components property, the component lists come from the properties of the
            // Components type; without one, every public property of the derived type is examined.
            if (componentsProperty != null)
            {
                instance = componentsProperty.GetValue(this, null);
                if (instance == null)
                {
                    instance = new Components();
                }
                properties = typeof(Components).GetProperties();
            }
            else
            {
                instance = this;
                properties = instance.GetType().GetProperties();
            }

            foreach (var prop in properties)
            {
                var propType = prop.PropertyType;
                var isList = typeof(IList).IsAssignableFrom(propType);
                var reference = prop.GetValue(instance, null) as IList;
                // A null list property gets an empty instance of its declared type, which is
                // written back so that later adds show through the property.
                if (isList && reference == null)
                {
                    reference = Activator.CreateInstance(propType) as IList;
                    prop.SetValue(instance, reference, null);
                }
                var arguments = propType.GetGenericArguments();
                // Only properties with exactly one generic argument that implements IComponent
                // become tables: a List<T> is keyed by T. Add throws if two properties share an
                // element type.
                if (arguments.Length == 1)
                {
                    var argument = arguments[0];
                    if (typeof(IComponent).IsAssignableFrom(argument))
                    {
                        _componentTables.Add(argument, reference);

                        if (registerComponents)
                        {
                            // With registerComponents false the manager is not told about these
                            // components, and GetEntityComponent resolves components through the
                            // manager.
                            foreach (var component in reference.Cast<IComponent>())
                            {
                                ComponentManager.Instance.RegisterComponent(component);
                            }
                        }
                    }
                }
            }

            _initialized = true;
        }

        public void AddEntities(IList<Entity> entities)
        {
            for (var i = 0; i < entities.Count; i++)
            {
                AddEntity(entities[i]);
            }
        }

        public void AddEntity(Entity entity)
        {
            _internalEntities.Add(entity);
            // The entity goes into both the list and the map; a duplicate id makes the map Add
            // throw.
            _internalEntitiesMap.Add(entity.Id, entity);
            
            // Copies the entity's components into every known table by type; components of a type
            // with no table are not indexed.
            foreach (var componentTable in _componentTables)
            {
                var components = entity.GetComponents(componentTable.Key);
                for (var i = 0; i < components.Count; i++)
                {
                    componentTable.Value.Add(components[i]);
                }
            }
        }

        public IList GetComponentTable(Type type)
        {
            // The dictionary indexer throws KeyNotFoundException for a type with no table.
            return _componentTables[type];
        }

        public IEnumerable<T> GetComponentTable<T>() where T : class, IComponent
        {
            return _componentTables[typeof(T)].Cast<T>();
        }

        public IComponent AddComponent(Entity entity, Type type)
        {
            // Invokes the generic method on the entity, which creates and attaches the component.
            // The table for this type must exist, or the indexer throws after the component is
            // already attached.
            var addMethod = EntityAddComponent.MakeGenericMethod(type);
            var component = addMethod.Invoke(entity, null) as IComponent;
            _componentTables[type].Add(component);
            return component;
        }
        public void AddComponent(Entity entity, IComponent component, bool registerComponent = true)
        {
            entity.AddComponent(component, registerComponent);
            // The table is chosen by runtime type, so a component whose exact type has no table
            // throws here after being added to the entity.
            _componentTables[component.GetType()].Add(component);
        }

        IEnumerable<Entity> InternalEntities { get { return _internalEntities; } }
        public Entity GetParentEntity(string componentId)
        {
            if (InternalEntities == null)
            {
                return null;
            }

            // Runs a linear search over all entities and their component id lists, returning the
            // first entity that lists the id, or null.
            return InternalEntities.FirstOrDefault(x => x.Components.Any(y => y == componentId));
        }

        public string GetParentEntityId(string componentId)
        {
            var entity = GetParentEntity(componentId);
            // Precondition: the component must belong to some entity, since the result is
            // dereferenced.
            return entity.Id;
        }

        public IList<string> GetComponents(string entityId)
        {
            var entity = GetEntity(entityId);
            return entity.Components;
        }

        public Entity GetEntity(string entityId)
        {
            Entity result = null;

            if (!string.IsNullOrEmpty(entityId))
            {
                // The map answers most lookups. The list scan below also finds entities that are
                // in the list but missing from the map, such as ones added straight to the
                // Entities property after Init.
                if (_internalEntitiesMap.TryGetValue(entityId, out result))
                {
                    return result;
                }

                for (var i = 0; i < _internalEntities.Count; i++)
                {
                    if (entityId.Equals(_internalEntities[i].Id))
                    {
                        return _internalEntities[i];
                    }
                }
            }

            // Null or empty ids, and ids found nowhere, return null.
            return result;
        }

        public IEnumerable<Entity> GetEntities()
        {
            return _internalEntities;
        }

        public T GetEntityComponent<T>(string entityId) where T : class, IComponent
        {
            var entity = GetEntity(entityId);
            if (entity == null)
            {
                return null;
            }

            // The table is only checked for null here. The match itself comes from
            // ComponentManager, and the first of the entity's component ids that resolves to a T
            // is returned.
            var components = GetComponentTable<T>();
            if (components == null)
            {
                return null;
            }

            var manager = ComponentManager.Instance;
            for (var i = 0; i < entity.Components.Count; i++)
            {
                var id = entity.Components[i];
                if (manager.TryGetComponent(id, out T component))
                {
                    return component;
                }
            }

            return null;
        }

        public T GetComponent<T>(string componentId) where T : class, IComponent
        {
            var components = GetComponentTable<T>();
            // SingleOrDefault throws if the table holds two components with the same id, and the
            // table lookup throws for an unregistered T.
            return components.SingleOrDefault(x => x.Id == componentId);
        }

        public IComponent FindComponent(string componentId)
        {
            foreach (var componentCollection in _componentTables.Values)
            {
                // Each table is scanned in turn, skipping null entries. The first table holding
                // the id wins, but duplicates within one table throw.
                var component = componentCollection.Cast<IComponent>().SingleOrDefault(x => x != null && x.Id == componentId);
                if (component != null)
                {
                    return component;
                }
            }
            return null;
        }

        public Entity CreateEntity(string entityName, string[] tags, params Type[] components)
        {
            var entity = new Entity(Guid.NewGuid());
			entity.Name = entityName;
			// Tags are copied into a new list, or left empty when null, so later changes to the
			// array don't reach the entity.
			if (tags != null)
            {
				entity.Tags = new List<string>(tags);
			}
            else
            {
				entity.Tags = new List<string>();
			}

            for (var i = 0; i < components.Length; i++)
            {
                var componentType = components[i];
                AddComponent(entity, componentType);
            }

            // Components are attached and indexed before the entity itself joins the list and the
            // map.
            _internalEntities.Add(entity);
            _internalEntitiesMap.Add(entity.Id, entity);
            return entity;
        }

        public void RemoveComponent(IComponent component)
        {
            var type = component.GetType();
            var components = _componentTables[type];
            components.Remove(component);
        }

        public void RemoveEntity(Entity entity)
        {
            // Each component id is resolved across all tables and removed from its type's table;
            // ids that no table holds are skipped.
            foreach (var componentId in entity.Components)
            {
                var component = FindComponent(componentId);
                if (component != null)
                {
                    RemoveComponent(component);
                }
            }
            // The entity's own component id list is left as is; only this database's list and map
            // forget the entity.
            _internalEntities.Remove(entity);
            _internalEntitiesMap.Remove(entity.Id);
        }
    }
}
