/*
 * Decides whether two assembly files expose the same public surface, returning false at the first
 * difference found and true only if every check passes. The local file is loaded for execution and
 * the remote one only for inspection. Their exported types are matched by full name, and each
 * matched pair is then compared on public fields (name and type name) and on public methods
 * (signature text, return type, and the count and names of parameters). Exceptions thrown while
 * loading either file are not caught here.
 */
using System;
using System.Linq;
using System.Reflection;


namespace Tools
{
    public class InterfaceHelper
    {        
        /// <summary>
        /// Compares assembly files to check whether local shared assembly is still the same as the remote one
        /// </summary>
        public static Boolean CompareSharedAssemblies(string localInterfaceFile, string remoteInterfaceFile)
        {
            Assembly sharedLocalInterface = Assembly.LoadFrom(localInterfaceFile);
            // ReflectionOnlyLoadFrom lets the remote file's metadata be read without running any
            // of its code.
            Assembly sharedRemoteInterface = Assembly.ReflectionOnlyLoadFrom(remoteInterfaceFile);
            Type[] localInterfaceTypes = sharedLocalInterface.GetExportedTypes();
            Type[] remoteInterfaceTypes = sharedRemoteInterface.GetExportedTypes();

            // Because the counts must be equal, finding a match for every local type by the lookup
            // below also accounts for every remote type.
            if (localInterfaceTypes.Length != remoteInterfaceTypes.Length)
                return false;
            
            //loop through the local interface types and get the corresponding type in the remote assembly
            foreach (Type localType in localInterfaceTypes)
            {
                Type remoteType = remoteInterfaceTypes.Where(x => x.FullName == localType.FullName).FirstOrDefault();
                if (remoteType == null)
                    return false;

                //compare the number of fields
                FieldInfo[] remoteTypeFields = remoteType.GetFields();
                // GetFields returns public fields only, so non-public fields never affect the
                // result.
                FieldInfo[] localTypeFields = localType.GetFields();

                if (remoteTypeFields.Length != localTypeFields.Length)
                    return false;
                //compare the fields' names and types
                foreach (FieldInfo localField in localTypeFields)
                {
                    FieldInfo remoteField = remoteTypeFields.Where(x => x.Name == localField.Name).FirstOrDefault();
                    if (remoteField == null)
                        return false;
                    //compare the field types
                    if (remoteField.FieldType.FullName != localField.FieldType.FullName)
                        return false;
                }
                //compare methods
                MethodInfo[] remoteMethods = remoteType.GetMethods();
                // GetMethods also returns inherited public methods, so a changed base type can
                // make the counts differ.
                MethodInfo[] localMethods = localType.GetMethods();
                if (remoteMethods.Length != localMethods.Length)
                    return false;
                //compare methods' signatures
                foreach (MethodInfo localMethod in localMethods)
                {
                    // MethodInfo.ToString includes the return type, name and parameter types, for
                    // example "Void Send(Int32)", but not parameter names.
                    MethodInfo remoteMethod = remoteMethods.Where(
                       x => x.ToString() == localMethod.ToString()).FirstOrDefault();
                    if (remoteMethod == null)
                        return false;
                    //compare return types and parameters
                    if (remoteMethod.ReturnType.ToString() != localMethod.ReturnType.ToString())
                        return false;
                    ParameterInfo[] remoteMethodParameters = remoteMethod.GetParameters();
                    ParameterInfo[] localMethodParameters = localMethod.GetParameters();
                    if (remoteMethodParameters.Length != localMethodParameters.Length)
                        return false;
                    foreach (ParameterInfo localParameter in localMethodParameters)
                    {
                        // Parameter names are checked separately because the signature match above
                        // does not include them.
                        ParameterInfo remoteParameter = remoteMethodParameters.Where(x => x.Name == localParameter.Name).FirstOrDefault();
                        if (remoteParameter == null)
                            return false;
                    }
                }
            }
            return true;
        }
    }
}
