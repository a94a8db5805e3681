/*
 * Builds new types at run time that hold only public read/write properties, and creates instances
 * of them. CreateAdapterType defines a type in its own dynamic assembly and gives it a default
 * constructor. For each name it adds a field-backed property, optionally with one custom
 * attribute. The CreateInstance overloads either build and instantiate in one step or fill an
 * existing type's properties from values given by position.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Text.RegularExpressions;


namespace TeachBench.Base.Reflection
{
    public static class AdapterTypeBuilder
    {
        private const string MODULENAME = "ReflectionBuiltModule";


        /// <summary>
        /// Builds a fresh type from the given names and types on every call, then creates an
        /// instance through its public default constructor.
        /// </summary>
        public static object CreateInstance(string typeName, string[] propNames = null, Type[] propTypes = null, Type[] attributeTypes = null, object[][] attributeArgs = null)
        {
            return Activator.CreateInstance(CreateAdapterType(typeName, propNames, propTypes, attributeTypes, attributeArgs));
        }


        /// <summary>
        /// Creates an instance with the default constructor, then assigns the values by position to
        /// the properties in the order GetProperties returns them.
        /// </summary>
        public static object CreateInstance(Type tp, object[] propValues = null)
        {
            var instance = Activator.CreateInstance(tp);
            if (propValues != null)
            {
                var properties = tp.GetProperties();
                // Stops at the shorter of the two lists, so extra values or extra properties are
                // left alone. A failing assignment, such as a string given for an int property, is
                // swallowed and leaves that property at its default.
                for (var i = 0; (i < propValues.Length) && (i < properties.Length); ++i)
                    try
                    {
                        properties[i].SetValue(instance, propValues[i]);
                    }
                    catch { }
            }
            return instance;
        }


        public static Type CreateAdapterType(string typeName, string[] propNames = null, Type[] propTypes = null, Type[] attributeTypes = null, object[][] attributeArgs = null)
        {
            // Each supplied array must hold at least one entry per property name; longer arrays
            // are allowed and their extras are ignored.
            if (propNames != null)
            {
                if ((propTypes == null) || (propTypes.Length < propNames.Length))
                    throw new InvalidOperationException("need at least as many property types as there are properties");
                if ((attributeTypes != null) && (attributeTypes.Length < propNames.Length))
                    throw new InvalidOperationException("need at least as many attribute types as there are properties");
                // Attribute arguments are checked only when attribute types are given, because
                // without types they are never used.
                if ((attributeArgs != null) && (attributeTypes != null) && (attributeArgs.Length < propNames.Length))
                    throw new InvalidOperationException("need at least as many attribute arguments as there are properties");
            }

            var tb = GetTypeBuilder(typeName);
            // FamANDAssem plus Family together form the Public access value, so the constructor is
            // public, which Activator.CreateInstance needs.
            tb.DefineDefaultConstructor(MethodAttributes.FamANDAssem | MethodAttributes.Family | MethodAttributes.SpecialName | MethodAttributes.RTSpecialName);
            if (propNames != null)
                for (var i = 0; i < propNames.Length; ++i)
                    CreateProperty(tb, propNames[i], propTypes[i], (attributeTypes != null) ? attributeTypes[i] : null, (attributeArgs != null) ? attributeArgs[i] : null);

            return tb.CreateType();
        }


        private static TypeBuilder GetTypeBuilder(string typeName)
        {
            typeName = Regex.Match(typeName, @"[\d\w]").ToString();
            // A name that begins with a digit gets an underscore prefix, since a type name cannot
            // start with a digit.
            if (Char.IsNumber(typeName[0]))
                typeName = "_" + typeName;
            var an = new AssemblyName(typeName);
            // Each call defines a new run-only assembly, so two calls with the same name give two
            // distinct types that cannot be saved to disk.
            var assemblyBuilder = AppDomain.CurrentDomain.DefineDynamicAssembly(an, AssemblyBuilderAccess.Run);
            var moduleBuilder = assemblyBuilder.DefineDynamicModule(MODULENAME);
            // The null parent makes the type derive directly from object.
            return moduleBuilder.DefineType(typeName,
                TypeAttributes.Public |
                TypeAttributes.AutoClass |
                TypeAttributes.BeforeFieldInit,
                null);
        }


        /// <summary>
        /// Adds a private field named with an underscore before the property name, plus a public
        /// getter and setter over it.
        /// </summary>
        private static void CreateProperty(TypeBuilder tb, string propertyName, Type propertyType, Type att = null, object[] attArgs = null)
        {
            var fieldBuilder = tb.DefineField("_" + propertyName, propertyType, FieldAttributes.Private);

            var propertyBuilder = tb.DefineProperty(propertyName, PropertyAttributes.HasDefault, propertyType, null);
            // As in the constructor, the combined access flags make the accessor public. The
            // getter loads this and returns the field.
            var getPropMethodBuilder = tb.DefineMethod("get_" + propertyName, MethodAttributes.FamANDAssem | MethodAttributes.Family | MethodAttributes.HideBySig | MethodAttributes.SpecialName, propertyType, Type.EmptyTypes);
            var getIL = getPropMethodBuilder.GetILGenerator();

            getIL.Emit(OpCodes.Ldarg_0);
            getIL.Emit(OpCodes.Ldfld, fieldBuilder);
            getIL.Emit(OpCodes.Ret);

            var setPropMethodBuilder = tb.DefineMethod("set_" + propertyName, MethodAttributes.FamANDAssem | MethodAttributes.Family | MethodAttributes.HideBySig | MethodAttributes.SpecialName, null, new Type[] { propertyType });
            var setIL = setPropMethodBuilder.GetILGenerator();
            var modifyProperty = setIL.DefineLabel();
            var exitSet = setIL.DefineLabel();

            setIL.MarkLabel(modifyProperty);
            // The setter stores its argument in the field, with no change notification.
            setIL.Emit(OpCodes.Ldarg_0);
            setIL.Emit(OpCodes.Ldarg_1);
            setIL.Emit(OpCodes.Stfld, fieldBuilder);

            setIL.Emit(OpCodes.Nop);
            setIL.MarkLabel(exitSet);
            setIL.Emit(OpCodes.Ret);

            propertyBuilder.SetGetMethod(getPropMethodBuilder);
            propertyBuilder.SetSetMethod(setPropMethodBuilder);

            if (att != null)
            {
                // The attribute constructor is found by the runtime types of the arguments. For
                // example, the arguments "Size" and 3 pick a constructor taking (string, int), and
                // no arguments pick the parameterless one.
                var args = Type.EmptyTypes;
                if ((attArgs != null) && (attArgs.Length > 0))
                    args = attArgs.Select(s => s.GetType()).ToArray();
                var ctor = att.GetConstructor(args);
                var ctorBuilder = new CustomAttributeBuilder(ctor, attArgs ?? new object[0]);
                propertyBuilder.SetCustomAttribute(ctorBuilder);
            }
        }
    }
}
