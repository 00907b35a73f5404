// Stand-in for ReactiveUI.Fody's weaver (not served), run by Fody after 003_talraNo compiles:
// - a [Reactive] auto-property's setter becomes
//       this.RaiseAndSetIfChanged(ref <backing field>, value, "Name");
// - an [ObservableAsProperty] auto-property gets a field "$Name" (ObservableAsPropertyHelper<T>), which
//   ToPropertyEx fills, and its getter becomes
//       return this.$Name != null ? this.$Name.Value : <backing field, or default for a computed getter>;
using System.Collections.Generic;
using System.Linq;
using Fody;
using Mono.Cecil;
using Mono.Cecil.Cil;
using Mono.Cecil.Rocks;

public class ModuleWeaver : BaseModuleWeaver
{
    const string ReactiveAttributeName = "ReactiveUI.Fody.Helpers.ReactiveAttribute";
    const string ObservableAsPropertyAttributeName = "ReactiveUI.Fody.Helpers.ObservableAsPropertyAttribute";

    public override IEnumerable<string> GetAssembliesForScanning()
    {
        yield return "ReactiveUI";
        yield return "netstandard";
        yield return "mscorlib";
        yield return "System.Runtime";
    }

    public override bool ShouldCleanReference => false;

    public override void Execute()
    {
        var reactiveObject = FindTypeDefinition("ReactiveUI.IReactiveObject");
        var raiseAndSet = ModuleDefinition.ImportReference(FindTypeDefinition("ReactiveUI.IReactiveObjectExtensions").Methods
            .Single(m => m.Name == "RaiseAndSetIfChanged" && m.GenericParameters.Count == 2 && m.Parameters.Count == 4));
        var helperType = FindTypeDefinition("ReactiveUI.ObservableAsPropertyHelper`1");
        var helperValueGetter = ModuleDefinition.ImportReference(helperType.Properties.Single(p => p.Name == "Value").GetMethod);
        var helperTypeRef = ModuleDefinition.ImportReference(helperType);

        foreach (var type in ModuleDefinition.GetTypes().ToList())
        {
            foreach (var property in type.Properties)
            {
                var reactive = property.CustomAttributes.Any(a => a.AttributeType.FullName == ReactiveAttributeName);
                var oaph = property.CustomAttributes.Any(a => a.AttributeType.FullName == ObservableAsPropertyAttributeName);
                if (!reactive && !oaph)
                {
                    continue;
                }
                if (!Implements(type, reactiveObject))
                {
                    WriteError($"{type.FullName}.{property.Name}: the type must be a ReactiveObject");
                    continue;
                }
                var backingField = type.Fields.FirstOrDefault(f => f.Name == $"<{property.Name}>k__BackingField");
                var self = type.HasGenericParameters ? type.MakeGenericInstanceType(type.GenericParameters.ToArray()) : (TypeReference)type;
                var backingRef = backingField == null ? null : new FieldReference(backingField.Name, backingField.FieldType, self);
                if (reactive && backingField == null)
                {
                    // A setter written out by hand (it raises the change itself) is left as it is.
                    WriteWarning($"{type.FullName}.{property.Name}: [Reactive] on a property with a setter of its own is left as written");
                }
                else if (reactive)
                {
                    WeaveSetter(property, self, backingRef, raiseAndSet);
                }
                if (oaph)
                {
                    WeaveGetter(type, property, self, backingRef, helperTypeRef, helperValueGetter);
                }
            }
        }
    }

    void WeaveSetter(PropertyDefinition property, TypeReference self, FieldReference backingField, MethodReference raiseAndSet)
    {
        if (property.SetMethod == null)
        {
            WriteError($"{property.DeclaringType.FullName}.{property.Name}: [Reactive] needs a setter");
            return;
        }
        var call = new GenericInstanceMethod(raiseAndSet);
        call.GenericArguments.Add(self);
        call.GenericArguments.Add(property.PropertyType);
        var body = property.SetMethod.Body;
        body.Instructions.Clear();
        body.ExceptionHandlers.Clear();
        body.Variables.Clear();
        var il = body.GetILProcessor();
        il.Emit(OpCodes.Ldarg_0);
        il.Emit(OpCodes.Ldarg_0);
        il.Emit(OpCodes.Ldflda, backingField);
        il.Emit(OpCodes.Ldarg_1);
        il.Emit(OpCodes.Ldstr, property.Name);
        il.Emit(OpCodes.Call, call);
        il.Emit(OpCodes.Pop);
        il.Emit(OpCodes.Ret);
    }

    void WeaveGetter(TypeDefinition type, PropertyDefinition property, TypeReference self, FieldReference backingField, TypeReference helperType, MethodReference valueGetter)
    {
        var helperOfT = helperType.MakeGenericInstanceType(property.PropertyType);
        var field = new FieldDefinition("$" + property.Name, FieldAttributes.Private, helperOfT);
        type.Fields.Add(field);
        var fieldRef = new FieldReference(field.Name, helperOfT, self);
        var getValue = new MethodReference(valueGetter.Name, valueGetter.ReturnType, helperOfT)
        {
            HasThis = valueGetter.HasThis,
            ExplicitThis = valueGetter.ExplicitThis,
            CallingConvention = valueGetter.CallingConvention,
        };
        var body = property.GetMethod.Body;
        body.Instructions.Clear();
        body.ExceptionHandlers.Clear();
        body.Variables.Clear();
        var il = body.GetILProcessor();
        var fallback = il.Create(OpCodes.Ldarg_0);
        il.Emit(OpCodes.Ldarg_0);
        il.Emit(OpCodes.Ldfld, fieldRef);
        il.Emit(OpCodes.Brfalse, fallback);
        il.Emit(OpCodes.Ldarg_0);
        il.Emit(OpCodes.Ldfld, fieldRef);
        il.Emit(OpCodes.Callvirt, getValue);
        il.Emit(OpCodes.Ret);
        il.Append(fallback);
        if (backingField != null)
        {
            il.Emit(OpCodes.Ldfld, backingField);
        }
        else
        {
            il.Emit(OpCodes.Pop);
            var value = new VariableDefinition(property.PropertyType);
            body.Variables.Add(value);
            il.Emit(OpCodes.Ldloca, value);
            il.Emit(OpCodes.Initobj, property.PropertyType);
            il.Emit(OpCodes.Ldloc, value);
        }
        il.Emit(OpCodes.Ret);
    }

    static bool Implements(TypeDefinition type, TypeDefinition iface)
    {
        for (var t = type; t != null; t = t.BaseType?.Resolve())
        {
            if (t.Interfaces.Any(i => i.InterfaceType.FullName == iface.FullName))
            {
                return true;
            }
        }
        return false;
    }
}
