/*
 * Feeds name=value arguments (split at the first '=') into the script's variables, runs Main, and
 * prints every logged line.
 */
using System;

RMScript script = new RMScript();
foreach (string strArg in args)
{
    string[] strParts = strArg.Split('=', 2);
    script.Variables[strParts[0]] = strParts[1];
}
script.Main();
foreach (string strLine in script.Log)
{
    Console.WriteLine(strLine);
}
