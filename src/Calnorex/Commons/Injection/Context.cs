/*
 * The game's object container: Init stores the object and listener definitions and builds the root
 * scope's eager singletons, and LoadScope swaps one named scope in at a time, building its
 * singletons and dropping the previous scope's objects. GetObject, GetObjectOrDefault and
 * InitObject all resolve through ActiveDefinitions, so the loaded scope's references come first,
 * then its definitions, then the root's. GetInstance caches singletons through each definition's
 * State and Instance, while Create constructs, fills properties, injects members by id, name or
 * type, and runs the init method. Subscriptions record the event handlers wired for each object,
 * so that RemoveObject and scope unloading can take them off again.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using log4net;
using Calnorex.Commons.Events;
using Calnorex.Commons.Injection.Definitions;
using Calnorex.Commons.Utils.Unity;

namespace Calnorex.Commons.Injection
{
    /// <summary>
    /// The game's object container. It builds the objects named in its definitions, hands them
    /// out by id or by type, injects the objects that ask for it and wires their event handlers.
    /// The root scope is built when the context starts; a named scope (Town, Combat, ...) is built
    /// when it loads and replaces the scope loaded before it.
    /// </summary>
    public class Context
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private static Context instance;

        /// <summary>
        /// Every definition of every scope, in the order Init received them; lookups return the
        /// first match, so this order decides which one wins when ids repeat within a scope.
        /// </summary>
        private readonly List<ObjectDefinition> definitions = new List<ObjectDefinition>();
        /// <summary>
        /// Each entry wires a handler method name to an event of a source object id; Subscribe
        /// matches them against every object it is given.
        /// </summary>
        private readonly List<ListenerDefinition> listeners = new List<ListenerDefinition>();
        /// <summary>
        /// Actions queued by CallAfterInit before Init; Init empties it.
        /// </summary>
        private readonly List<Action> afterInit = new List<Action>();
        /// <summary>
        /// For each object, the handlers wired to it by Subscribe. An object with no wired handler
        /// gets no entry, which is also how InitObject tells whether it has subscribed an object
        /// already.
        /// </summary>
        private readonly Dictionary<object, List<Subscription>> subscriptions = new Dictionary<object, List<Subscription>>(ReferenceEqualityComparer.Instance);
        /// <summary>
        /// Objects handed to LoadScope, wrapped as definitions that are already created; they live
        /// only until the scope unloads and are searched before any other definition.
        /// </summary>
        private readonly List<ObjectDefinition> scopeReferences = new List<ObjectDefinition>();

        /// <summary>
        /// The context of the game. It exists before it is initialized, so that callers can queue
        /// work with CallAfterInit; setting it to null drops it and a new one is made.
        /// </summary>
        public static Context Instance
        {
            get
            {
                if (instance == null)
                {
                    // Created on first access and never initialized here, so CallAfterInit can
                    // queue work before Init is called.
                    instance = new Context();
                }
                return instance;
            }
            set { instance = value; }
        }

        public bool Initialized { get; private set; }

        /// <summary>
        /// The named scope now loaded; null when only the root scope is.
        /// </summary>
        public string CurrentScope { get; private set; }

        #region Initialization

        /// <summary>
        /// Takes the definitions, builds the root scope's singletons and then runs the actions
        /// queued with CallAfterInit.
        /// </summary>
        public void Init(IEnumerable<ObjectDefinition> objects, IEnumerable<ListenerDefinition> eventListeners)
        {
            definitions.AddRange(objects);
            listeners.AddRange(eventListeners);
            // Null stands for the root scope: only root definitions that are singletons and not
            // lazy are built now; the rest wait for their first request.
            BuildScope(null);
            // Set before the queued actions run, so an action that calls CallAfterInit runs its
            // own action at once rather than queueing it into a list that is being cleared.
            Initialized = true;
            log.InfoFormat("Context initialized with {0} definitions", definitions.Count);

            // A queued action that fails is its owner's fault, not the context's: the others still run.
            List<Action> actions = new List<Action>(afterInit);
            // The queue is copied and cleared first, so the loop works on a snapshot and leaves
            // afterInit empty even when an action throws.
            afterInit.Clear();
            foreach (Action action in actions)
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    log.Error("An action queued until the context initialized failed", e);
                }
            }
        }

        /// <summary>
        /// Runs the action now when the context is initialized, or else once it is.
        /// </summary>
        public void CallAfterInit(Action action)
        {
            // Once initialized, the action runs synchronously on the caller's thread and any
            // exception reaches the caller, unlike queued actions, whose exceptions Init logs.
            if (Initialized)
            {
                action();
            }
            else
            {
                afterInit.Add(action);
            }
        }

        #endregion

        #region Scopes

        /// <summary>
        /// Unloads the scope loaded before, then adds the references and builds the singletons
        /// defined for this scope.
        /// </summary>
        public void LoadScope(string name, params Reference[] references)
        {
            // Only one named scope is loaded at a time; loading the same name again also unloads
            // it first, so its singletons are rebuilt.
            if (CurrentScope != null)
            {
                UnloadScope(CurrentScope);
            }
            log.InfoFormat("Load scope {0}", name);
            CurrentScope = name;
            foreach (Reference reference in references)
            {
                // A null value gets type object, so it can still be found by id, but by type it
                // matches only a request for object itself.
                ObjectDefinition definition = new ObjectDefinition(reference.Id, reference.Value == null ? typeof(object) : reference.Value.GetType());
                definition.Scope = name;
                definition.Instance = reference.Value;
                // Marked created so that GetInstance returns the given value and never tries to
                // construct it.
                definition.State = ObjectCreationState.Created;
                // These are not added to definitions, so UnloadScope neither unsubscribes nor
                // destroys them; it only clears this list.
                scopeReferences.Add(definition);
            }
            // Runs after CurrentScope and the references are set, so singletons built here can
            // already be injected with the references and with root objects.
            BuildScope(name);
        }

        public bool IsScopeLoaded(string name)
        {
            return CurrentScope == name;
        }

        private void BuildScope(string scope)
        {
            foreach (ObjectDefinition definition in definitions)
            {
                // Non-singletons and lazy singletons are skipped here; GetInstance builds them on
                // request.
                if (definition.Scope == scope && definition.Singleton && !definition.Lazy)
                {
                    GetInstance(definition);
                }
            }
        }

        private void UnloadScope(string scope)
        {
            log.InfoFormat("Unload scope {0}", scope);
            foreach (ObjectDefinition definition in definitions)
            {
                if (definition.Scope == scope && definition.Instance != null)
                {
                    // The instance is unsubscribed from every event it was wired to before it is
                    // released, so no handler of an unloaded object is left behind.
                    RemoveObject(definition.Instance);
                    UnityEngine.Component component = definition.Instance as UnityEngine.Component;
                    // Only components the context made itself are destroyed, with their game
                    // object; components found in the scene (FromScene) are left alone.
                    if (definition.Owned && component != null)
                    {
                        UnityEngine.Object.Destroy(component.gameObject);
                    }
                    definition.Instance = null;
                    definition.Owned = false;
                    // Resetting the state lets the next load of this scope build a fresh instance.
                    definition.State = ObjectCreationState.NotCreated;
                }
            }
            scopeReferences.Clear();
            CurrentScope = null;
        }

        /// <summary>
        /// The definitions that can be reached now: the loaded scope's references and objects
        /// first, then the root's.
        /// </summary>
        private IEnumerable<ObjectDefinition> ActiveDefinitions
        {
            get
            {
                // Scope references come first, then the loaded scope's definitions, then the
                // root's, so a scope can shadow a root id. For example, if both the scope and the
                // root define "audio", FindById returns the scope's.
                foreach (ObjectDefinition definition in scopeReferences)
                {
                    yield return definition;
                }
                // With no named scope loaded, the scope part is skipped, because a null
                // CurrentScope would otherwise match the root definitions twice.
                if (CurrentScope != null)
                {
                    foreach (ObjectDefinition definition in definitions)
                    {
                        if (definition.Scope == CurrentScope)
                        {
                            yield return definition;
                        }
                    }
                }
                foreach (ObjectDefinition definition in definitions)
                {
                    if (definition.Scope == null)
                    {
                        yield return definition;
                    }
                }
            }
        }

        #endregion

        #region Getting objects

        /// <summary>
        /// The object of the given id; throws when no loaded scope defines it.
        /// </summary>
        public T GetObject<T>(string id)
        {
            ObjectDefinition definition = FindById(id);
            if (definition == null)
            {
                throw new KeyNotFoundException("No object with id '" + id + "' in the context" + (CurrentScope == null ? "" : " (scope " + CurrentScope + ")"));
            }
            // GetInstance builds the object on demand, so a lazy or non-singleton definition is
            // created here; the cast throws when the object is not a T.
            return (T)GetInstance(definition);
        }

        /// <summary>
        /// The one object whose class is a T; throws when there is none, or several and none of
        /// exactly the class T.
        /// </summary>
        public T GetObject<T>()
        {
            ObjectDefinition definition = FindByType(typeof(T), false);
            if (definition == null)
            {
                throw new KeyNotFoundException("No object of type " + typeof(T) + " in the context");
            }
            return (T)GetInstance(definition);
        }

        /// <summary>
        /// Like GetObject, but gives defaultValue when no loaded scope defines the id.
        /// </summary>
        public T GetObjectOrDefault<T>(string id, T defaultValue = default(T))
        {
            ObjectDefinition definition = FindById(id);
            // Only a missing id gives the default; a failure while creating the object, or a wrong
            // type, still throws.
            return definition == null ? defaultValue : (T)GetInstance(definition);
        }

        private ObjectDefinition FindById(string id)
        {
            foreach (ObjectDefinition definition in ActiveDefinitions)
            {
                if (definition.Id == id)
                {
                    return definition;
                }
            }
            return null;
        }

        /// <summary>
        /// Several matches resolve to the one of exactly that type; with singletonsOnly, objects
        /// built anew on each request are not considered.
        /// </summary>
        private ObjectDefinition FindByType(Type type, bool singletonsOnly)
        {
            ObjectDefinition found = null;
            int count = 0;
            foreach (ObjectDefinition definition in ActiveDefinitions)
            {
                // A definition counts when its type is T or derives from or implements T; with
                // singletonsOnly, definitions that are not singletons never count.
                if ((!singletonsOnly || definition.Singleton) && type.IsAssignableFrom(definition.Type))
                {
                    // An exact type match wins at once, even when other matches came earlier or
                    // follow.
                    if (definition.Type == type)
                    {
                        return definition;
                    }
                    // The first assignable match is kept and the rest only counted. For example,
                    // two definitions both implementing IFoo and neither of type IFoo give count
                    // 2.
                    found = found ?? definition;
                    count++;
                }
            }
            // Ambiguity throws for GetObject, while injection (singletonsOnly) gets null and falls
            // back to the member's name.
            if (count > 1)
            {
                if (!singletonsOnly)
                {
                    throw new InvalidOperationException("Several objects of type " + type + " in the context");
                }
                return null;
            }
            return found;
        }

        private object GetInstance(ObjectDefinition definition)
        {
            // A non-singleton is built anew on each request and never stored in its definition.
            if (!definition.Singleton)
            {
                return Create(definition);
            }
            switch (definition.State)
            {
                case ObjectCreationState.Created:
                    return definition.Instance;
                case ObjectCreationState.InProgress:
                    // Properties may refer back to an object being built: it is handed out as it
                    // is. Constructor arguments cannot.
                    if (definition.Instance == null)
                    {
                        throw new InvalidOperationException("Circular creation of " + definition);
                    }
                    // Create stores the instance before it fills properties, so a property that
                    // refers back to this object gets it partly built. During constructor
                    // arguments Instance is still null, hence the throw above.
                    return definition.Instance;
                default:
                    // Marked before Create so that a reentrant request for the same definition
                    // lands in the InProgress case instead of building it twice.
                    definition.State = ObjectCreationState.InProgress;
                    try
                    {
                        Create(definition);
                    }
                    catch
                    {
                        // A failed build is rolled back to NotCreated, so a later request tries
                        // again instead of returning a half-built object.
                        definition.Instance = null;
                        definition.State = ObjectCreationState.NotCreated;
                        throw;
                    }
                    definition.State = ObjectCreationState.Created;
                    return definition.Instance;
            }
        }

        private object Create(ObjectDefinition definition)
        {
            object obj;
            bool owned = true;
            // Components cannot be made with a constructor: they are either taken from the loaded
            // scenes or made by MonoBehaviourFactory, which here is told whether the definition
            // belongs to the root scope.
            if (typeof(UnityEngine.Component).IsAssignableFrom(definition.Type))
            {
                obj = definition.FromScene ? FindInScene(definition.Type) : MonoBehaviourFactory.Create(definition.Type, definition.Scope == null);
                // A scene object is not owned, so unloading its scope will not destroy it.
                owned = !definition.FromScene;
            }
            else
            {
                obj = Construct(definition);
            }
            if (definition.Singleton)
            {
                // Stored before properties are set, which is what allows circular property
                // references between singletons.
                definition.Instance = obj;
                definition.Owned = owned;
            }
            foreach (KeyValuePair<string, ValueDefinition> property in definition.Properties)
            {
                // Each configured property or field, searched up the class hierarchy, must exist
                // on the runtime type, or creation fails with MissingMemberException.
                InjectionPoint point = InjectionPoint.Find(obj.GetType(), property.Key);
                if (point == null)
                {
                    throw new MissingMemberException(definition.Type.FullName, property.Key);
                }
                // Runs before InitObject, and InitObject skips members that are already set, so
                // configured values are never overwritten by automatic injection.
                point.Set(obj, Resolve(property.Value, point.MemberType));
            }
            // Non-singletons are injected but not subscribed to events.
            InitObject(obj, definition.Singleton);
            if (definition.InitMethod != null)
            {
                // The init method must be public, have no parameters and be declared by or
                // inherited into the definition's type; it runs after all injection, so it can use
                // every injected member.
                definition.Type.GetMethod(definition.InitMethod, Type.EmptyTypes).Invoke(obj, null);
            }
            return obj;
        }

        private object Construct(ObjectDefinition definition)
        {
            int count = definition.ConstructorArgs.Count;
            // The first constructor, public or not, whose parameter count equals the number of
            // configured arguments is used; parameter types do not take part in the choice.
            foreach (ConstructorInfo constructor in definition.Type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                ParameterInfo[] parameters = constructor.GetParameters();
                if (parameters.Length == count)
                {
                    object[] args = new object[count];
                    for (int i = 0; i < count; i++)
                    {
                        // Each argument is resolved for the constructor parameter's type, so a
                        // literal "3" becomes an int for an int parameter.
                        args[i] = Resolve(definition.ConstructorArgs[i], parameters[i].ParameterType);
                    }
                    return constructor.Invoke(args);
                }
            }
            throw new MissingMethodException("No constructor with " + count + " arguments in " + definition.Type);
        }

        private static UnityEngine.Object FindInScene(Type type)
        {
            UnityEngine.Object[] found = UnityEngine.Object.FindObjectsOfType(type);
            if (found.Length == 0)
            {
                throw new InvalidOperationException("No " + type + " in the loaded scenes");
            }
            // When several objects of the type exist, the first one FindObjectsOfType returns is
            // taken.
            return found[0];
        }

        private object Resolve(ValueDefinition value, Type type)
        {
            // Value kinds are tried in order: reference by id, inline definition, list, and then a
            // literal converted to the target type.
            if (value.Ref != null)
            {
                return GetObject<object>(value.Ref);
            }
            if (value.Object != null)
            {
                return GetInstance(value.Object);
            }
            if (value.List != null)
            {
                // The element type comes from an array type or from the first generic argument,
                // otherwise object. For example, a property of type List<int> with literals "1"
                // and "2" gets a List<int> holding 1 and 2.
                Type elementType = type.IsArray ? type.GetElementType() : (type.IsGenericType ? type.GetGenericArguments()[0] : typeof(object));
                System.Collections.IList list = (System.Collections.IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(elementType));
                foreach (ValueDefinition element in value.List)
                {
                    list.Add(Resolve(element, elementType));
                }
                // Arrays are filled from the temporary list; any other target gets the List<T>
                // itself, so the member must accept one.
                if (type.IsArray)
                {
                    Array array = Array.CreateInstance(elementType, list.Count);
                    list.CopyTo(array, 0);
                    return array;
                }
                return list;
            }
            // Enum literals are parsed by member name, and the match is case-sensitive.
            if (type.IsEnum)
            {
                return Enum.Parse(type, value.Literal);
            }
            // A nullable target converts to its underlying type, so "5" for an int? becomes the
            // int 5.
            Type target = Nullable.GetUnderlyingType(type) ?? type;
            // Conversion uses the invariant culture, so "1.5" means one and a half on every
            // machine; an object target keeps the literal as a string.
            return target == typeof(object) ? value.Literal : Convert.ChangeType(value.Literal, target, System.Globalization.CultureInfo.InvariantCulture);
        }

        #endregion

        #region Injection

        /// <summary>
        /// Injects an object the context did not build (an actor, a popup, a loading task): each
        /// of its empty members marked [Inject] gets the object of the attribute's id, or the
        /// one object of the member's type; each other empty field or auto-property gets the
        /// object whose id is its name with a lower-case start ("PopupManager" and
        /// "popupManager" take "popupManager"), or else the one object of its game type. Then
        /// its handlers are subscribed to the events the definitions wire them to.
        /// </summary>
        public void InitObject(object obj)
        {
            // Objects injected through this method are also subscribed to events, unlike
            // non-singletons that the context builds.
            InitObject(obj, true);
        }

        private void InitObject(object obj, bool subscribe)
        {
            foreach (InjectionPoint point in InjectionPoint.GetAll(obj.GetType()))
            {
                // Members that already hold a value are left untouched, so this can be called
                // again on the same object without replacing anything.
                if (point.Get(obj) != null)
                {
                    continue;
                }
                ObjectDefinition definition = FindFor(point);
                if (definition != null)
                {
                    point.Set(obj, GetInstance(definition));
                }
                else if (point.Explicit)
                {
                    // Only members marked [Inject] warn when nothing matches; other members stay
                    // null silently.
                    log.WarnFormat("Nothing to inject in {0}.{1}", obj.GetType().Name, point.Name);
                }
            }
            // An object that already has subscriptions is not wired twice; one with none is
            // scanned again, which adds nothing unless something has changed since.
            if (subscribe && !subscriptions.ContainsKey(obj))
            {
                Subscribe(obj);
            }
        }

        private ObjectDefinition FindFor(InjectionPoint point)
        {
            // An [Inject] id is used on its own: when no definition has that id, the member gets
            // nothing, even if an object of its type exists.
            if (point.Id != null)
            {
                return FindById(point.Id);
            }
            // A name match only counts when the definition's type fits the member, so a
            // "popupManager" of an unrelated type is ignored.
            ObjectDefinition byName = FindById(point.NameId);
            bool nameMatches = byName != null && point.MemberType.IsAssignableFrom(byName.Type);
            if (point.Explicit)
            {
                // With [Inject] and no id, a single singleton of the member's type wins, and the
                // name is only a fallback; without it, the name is tried first.
                return FindByType(point.MemberType, true) ?? (nameMatches ? byName : null);
            }
            if (nameMatches)
            {
                return byName;
            }
            // Without the attribute only the game's own types are looked up by type.
            return point.MemberType.Assembly == typeof(Context).Assembly ? FindByType(point.MemberType, true) : null;
        }

        /// <summary>
        /// Takes the object's handlers off the events they were wired to.
        /// </summary>
        public void RemoveObject(object obj)
        {
            List<Subscription> list;
            // Null and objects never subscribed are ignored.
            if (obj != null && subscriptions.TryGetValue(obj, out list))
            {
                // The entry is removed before handlers come off, so a nested call for the same
                // object finds nothing left to do.
                subscriptions.Remove(obj);
                foreach (Subscription subscription in list)
                {
                    subscription.Remove();
                }
            }
        }

        private void Subscribe(object obj)
        {
            List<Subscription> list = null;
            foreach (ListenerDefinition listener in listeners)
            {
                // A listener applies to this object only if its class has a public instance method
                // of that name taking two parameters.
                MethodInfo handler = FindHandler(obj.GetType(), listener.Handler);
                if (handler == null)
                {
                    continue;
                }
                // The source id is resolved in the scopes loaded now, so a listener whose source
                // belongs to another scope is skipped.
                ObjectDefinition sourceDefinition = FindById(listener.Source);
                if (sourceDefinition == null)
                {
                    continue;
                }
                // Getting the source may build it, which in turn may inject and subscribe other
                // objects.
                object source = GetInstance(sourceDefinition);
                // An object is never wired to its own events.
                if (source == obj)
                {
                    continue;
                }
                Subscription subscription = Subscription.Create(source, listener.Event, obj, handler);
                if (subscription == null)
                {
                    log.WarnFormat("Cannot wire {0}.{1} to {2}.{3}", obj.GetType().Name, listener.Handler, listener.Source, listener.Event);
                    continue;
                }
                subscription.Add();
                list = list ?? new List<Subscription>();
                list.Add(subscription);
            }
            // Only objects with at least one wired handler get an entry.
            if (list != null)
            {
                subscriptions[obj] = list;
            }
        }

        private static MethodInfo FindHandler(Type type, string name)
        {
            // The first public instance method with that name and two parameters is taken,
            // whatever its parameter types; Subscription.Create checks whether they fit.
            foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public))
            {
                if (method.Name == name && method.GetParameters().Length == 2)
                {
                    return method;
                }
            }
            return null;
        }

        #endregion

        #region Helper classes

        /// <summary>
        /// A member of a class that the context may fill.
        /// </summary>
        private class InjectionPoint
        {
            /// <summary>
            /// Shared by every context, and filled once per type, the first time GetAll is called
            /// for it.
            /// </summary>
            private static readonly Dictionary<Type, List<InjectionPoint>> cache = new Dictionary<Type, List<InjectionPoint>>();

            private FieldInfo field;
            private PropertyInfo property;

            public string Name { get; private set; }
            public Type MemberType { get; private set; }
            public bool Explicit { get; private set; }
            public string Id { get; private set; }

            /// <summary>
            /// The id the name stands for: leading underscores dropped and the leading capitals
            /// lowered, except the one that starts the next word ("UIManager" gives "uiManager").
            /// </summary>
            public string NameId
            {
                get
                {
                    // Example: "_PopupManager" becomes "PopupManager", one leading capital is
                    // counted, and the result is "popupManager".
                    string name = Name.TrimStart('_');
                    int upper = 0;
                    while (upper < name.Length && char.IsUpper(name[upper]))
                    {
                        upper++;
                    }
                    // The last capital of a run starts the next word when a lower-case letter
                    // follows it. For "UIManager" the run is U, I, M (3), then 'a' follows, so
                    // only 2 are lowered. For "URL" the whole word is lowered to "url".
                    if (upper > 1 && upper < name.Length && char.IsLower(name[upper]))
                    {
                        upper--;
                    }
                    return name.Substring(0, upper).ToLowerInvariant() + name.Substring(upper);
                }
            }

            public object Get(object obj)
            {
                return field != null ? field.GetValue(obj) : property.GetValue(obj, null);
            }

            public void Set(object obj, object value)
            {
                if (field != null)
                {
                    field.SetValue(obj, value);
                }
                else
                {
                    property.SetValue(obj, value, null);
                }
            }

            public static InjectionPoint Find(Type type, string name)
            {
                // Starts at the runtime type and moves to its base classes, so private members of
                // base classes are found too.
                for (Type t = type; t != null; t = t.BaseType)
                {
                    const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                    PropertyInfo property = t.GetProperty(name, flags);
                    // At each level a property with a setter of any visibility is preferred over a
                    // field of the same name; a property without a setter falls through to a field
                    // check.
                    if (property != null && property.GetSetMethod(true) != null)
                    {
                        return new InjectionPoint { property = property, Name = name, MemberType = property.PropertyType };
                    }
                    FieldInfo field = t.GetField(name, flags);
                    if (field != null)
                    {
                        return new InjectionPoint { field = field, Name = name, MemberType = field.FieldType };
                    }
                }
                return null;
            }

            /// <summary>
            /// The members marked [Inject], and the fields and auto-properties of class or
            /// interface types, declared by the classes of the type's hierarchy above the engine's
            /// and the framework's.
            /// </summary>
            public static List<InjectionPoint> GetAll(Type type)
            {
                List<InjectionPoint> points;
                // Cached per type, since the reflection below runs once per type rather than once
                // per object.
                if (cache.TryGetValue(type, out points))
                {
                    return points;
                }
                points = new List<InjectionPoint>();
                // Derived classes are scanned first, so a member that hides one of the same name
                // in a base class is the only one kept.
                HashSet<string> names = new HashSet<string>();
                // The walk stops at object and at classes from the engine's or the core library's
                // assemblies, so their members are never injected.
                for (Type t = type; IsOwnClass(t); t = t.BaseType)
                {
                    const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                    foreach (PropertyInfo property in t.GetProperties(flags))
                    {
                        InjectAttribute attribute = (InjectAttribute)Attribute.GetCustomAttribute(property, typeof(InjectAttribute));
                        // A property counts as automatic when its class declares a field named
                        // after it in the form "<Name>k__BackingField"; plain properties with
                        // their own get and set code are only injected when marked [Inject].
                        bool auto = t.GetField("<" + property.Name + ">k__BackingField", flags) != null;
                        if (property.GetSetMethod(true) != null && property.GetGetMethod(true) != null
                            && property.GetIndexParameters().Length == 0 && (attribute != null || (auto && IsInjectable(property.PropertyType)))
                            && names.Add(property.Name))
                        {
                            points.Add(new InjectionPoint { property = property, Name = property.Name, MemberType = property.PropertyType, Explicit = attribute != null, Id = attribute == null ? null : attribute.Id });
                        }
                    }
                    foreach (FieldInfo field in t.GetFields(flags))
                    {
                        InjectAttribute attribute = (InjectAttribute)Attribute.GetCustomAttribute(field, typeof(InjectAttribute));
                        // Readonly fields and fields whose names start with "<" (the backing
                        // fields above) are skipped; any other field of an injectable type
                        // qualifies, whatever its visibility.
                        if (!field.IsInitOnly && !field.Name.StartsWith("<") && (attribute != null || IsInjectable(field.FieldType)) && names.Add(field.Name))
                        {
                            points.Add(new InjectionPoint { field = field, Name = field.Name, MemberType = field.FieldType, Explicit = attribute != null, Id = attribute == null ? null : attribute.Id });
                        }
                    }
                }
                cache[type] = points;
                return points;
            }

            private static bool IsOwnClass(Type type)
            {
                // A null type also stops the walk, which covers interfaces and types that have no
                // base class.
                return type != null && type != typeof(object) && type.Assembly != typeof(UnityEngine.Object).Assembly && type.Assembly != typeof(object).Assembly;
            }

            private static bool IsInjectable(Type type)
            {
                // Only reference types other than string, object and delegates are filled
                // automatically; value types are only set when [Inject] marks them.
                return (type.IsClass || type.IsInterface) && type != typeof(string) && type != typeof(object) && !typeof(Delegate).IsAssignableFrom(type);
            }
        }

        /// <summary>
        /// A handler method of a listener wired to an event of a source.
        /// </summary>
        private class Subscription
        {
            private Action add;
            private Action remove;

            public void Add()
            {
                add();
            }

            public void Remove()
            {
                remove();
            }

            /// <summary>
            /// Null when the handler's parameters do not fit the event.
            /// </summary>
            public static Subscription Create(object source, string eventName, object listener, MethodInfo handler)
            {
                // Sources that are BasicEventManagers are wired by event-args type; any other
                // source must expose a plain event with the given name.
                BasicEventManager eventManager = source as BasicEventManager;
                if (eventManager != null)
                {
                    Type argsType = handler.GetParameters()[1].ParameterType;
                    // For an event manager, the event name must be the full name of the handler's
                    // second parameter type, and that type must derive from BasicEventArgs.
                    if (argsType.FullName != eventName || !typeof(BasicEventArgs).IsAssignableFrom(argsType))
                    {
                        return null;
                    }
                    // The same delegate instance is kept for add and remove, so removal takes off
                    // exactly the handler that was added.
                    Delegate basicHandler = Delegate.CreateDelegate(typeof(EventHandler<>).MakeGenericType(argsType), listener, handler);
                    MethodInfo addHandler = Generic(typeof(BasicEventManager), "AddHandler", argsType);
                    MethodInfo removeHandler = Generic(typeof(BasicEventManager), "RemoveHandler", argsType);
                    return new Subscription {
                        add = () => addHandler.Invoke(eventManager, new object[] { basicHandler }),
                        remove = () => removeHandler.Invoke(eventManager, new object[] { basicHandler })
                    };
                }
                EventInfo eventInfo = source.GetType().GetEvent(eventName);
                // Binding is tried without throwing, so a handler whose signature does not fit the
                // event's delegate type gives null rather than an exception.
                Delegate eventHandler = eventInfo == null ? null : Delegate.CreateDelegate(eventInfo.EventHandlerType, listener, handler, false);
                if (eventHandler == null)
                {
                    return null;
                }
                return new Subscription {
                    add = () => eventInfo.AddEventHandler(source, eventHandler),
                    remove = () => eventInfo.RemoveEventHandler(source, eventHandler)
                };
            }

            /// <summary>
            /// The method of one generic argument whose only parameter is an EventHandler.
            /// </summary>
            private static MethodInfo Generic(Type type, string name, Type argument)
            {
                // The first public generic method definition with this name and one parameter is
                // closed over the args type; its one parameter is taken to be the handler.
                foreach (MethodInfo method in type.GetMethods())
                {
                    if (method.Name == name && method.IsGenericMethodDefinition && method.GetParameters().Length == 1)
                    {
                        return method.MakeGenericMethod(argument);
                    }
                }
                return null;
            }
        }

        #endregion
    }
}
