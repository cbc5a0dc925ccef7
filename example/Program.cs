// The console host: plays the engine's part for the scripts in src/. It builds the scenes, then reads one command
// a line: wait SECONDS, send OBJECT METHOD [ARG], show OBJECT.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        // The scenes must be registered and MainMenu built before the first command, because every
        // command looks objects up by name in Engine.World.
        Scenes.Boot();
        string line;
        while ((line = Console.ReadLine()) != null) Command(line);
    }

    public static void Command(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A wait needs exactly one number, and Engine.Run turns it into frames of 0.02 s, so wait
        // 0.1 runs 5 frames.
        if (words.Length == 2 && words[0] == "wait") Engine.Run(float.Parse(words[1]));
        else if (words.Length < 2 || words[0] != "send" && words[0] != "show") Console.WriteLine("Commands: wait SECONDS, send OBJECT METHOD [ARG], show OBJECT");
        else if (Engine.Find(words[1]) is not GameObject target) Console.WriteLine("No object " + words[1]);
        else if (words[0] == "show") Show(target);
        else if (words.Length > 2) Send(target, words[2], words.Length > 3 ? words[3] : null);
    }

    // As a button's OnClick or the physics would: on the object, else on the first of its components that has it.
    static void Send(GameObject target, string method, string arg)
    {
        // The GameObject is tried before its components, which follow in the order they were
        // added, so send RangeCircle SetActive true reaches GameObject.SetActive.
        foreach (object receiver in target.GetComponents<Component>().Prepend<object>(target))
        {
            var found = receiver.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(m => m.Name == method && m.GetParameters().Length == (arg == null ? 0 : 1));
            if (found == null) continue;
            object[] args = null;
            if (arg != null)
            {
                var type = found.GetParameters()[0].ParameterType;
                // A Collider parameter is looked up as an object name, so send Player
                // OnTriggerEnter Energy passes the Energy object's Collider, or null when no
                // object has that name; any other type goes through Convert.ChangeType, so 70
                // becomes an int and true a bool.
                args = new[] { type == typeof(Collider) ? Engine.Find(arg)?.GetComponent<Collider>() : Convert.ChangeType(arg, type) };
            }
            try
            {
                var result = found.Invoke(receiver, args);
                if (found.ReturnType != typeof(void)) Console.WriteLine(result);
            }
            catch (TargetInvocationException e)
            {
                // An exception thrown by the called method prints its message, and the loop still
                // returns, so no later receiver is tried.
                Console.WriteLine(e.InnerException.Message);
            }
            return;
        }
        Console.WriteLine("No method " + method + " on " + target.name);
    }

    static void Show(GameObject target)
    {
        var t = target.transform;
        Console.WriteLine($"{target.name}: active {target.activeInHierarchy}, position {t.position}, rotation {t.rotation}, scale {t.localScale}");
        foreach (var component in target.GetComponents<Component>())
            foreach (var member in component.GetType().GetMembers().Where(m => m.DeclaringType.IsSubclassOf(typeof(Component))))
            {
                var value = member is FieldInfo f ? f.GetValue(component) : member is PropertyInfo p ? p.GetValue(component) : null;
                if (value is UnityEngine.Object named) value = named.name;
                if (value is string or bool or int or float) Console.WriteLine($"  {component.GetType().Name}.{member.Name} = {value}");
            }
    }
}
