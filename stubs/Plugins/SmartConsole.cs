// Stand-in for an outside console plug-in: SmartConsole, the in-game developer console's command table.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Commands are kept by name; registering a name again replaces its handler, since a scene that
/// loads again registers again and nothing unregisters.
/// </summary>
public static class SmartConsole
{
    public delegate void ConsoleCommandFunction(string parameters);

    class Command
    {
        public string helpText;
        public ConsoleCommandFunction callback;
    }

    static readonly SortedDictionary<string, Command> commands = new SortedDictionary<string, Command>(StringComparer.Ordinal);

    public static void RegisterCommand(string name, string helpText, ConsoleCommandFunction callback)
    {
        commands[name] = new Command { helpText = helpText, callback = callback };
    }

    /// <summary>
    /// Runs a typed line: the whole line, command word included, goes to the handler of its first
    /// word. "help" and an unknown word print the registered commands.
    /// </summary>
    public static void ExecuteLine(string line)
    {
        if (line == null)
            return;
        line = line.Trim();
        if (line.Length == 0)
            return;

        string word = line.Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries)[0];
        Command command;
        if (word != "help" && commands.TryGetValue(word, out command))
        {
            command.callback(line);
            return;
        }

        StringBuilder help = new StringBuilder();
        if (word != "help")
            help.Append("Unknown command: ").Append(word).Append('\n');
        help.Append("Commands:");
        foreach (KeyValuePair<string, Command> pair in commands)
            help.Append('\n').Append(pair.Key).Append(" - ").Append(pair.Value.helpText);
        Debug.Log(help.ToString());
    }
}
