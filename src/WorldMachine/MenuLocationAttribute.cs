/*
 * Class attribute carrying a path string fixed when applied.
 */
using System;

namespace WorldMachine
{
    [AttributeUsage(AttributeTargets.Class)]
    public class MenuLocationAttribute : Attribute
    {
        public string Path { get; private set; }

        public MenuLocationAttribute(string path)
        {
            Path = path;
        }
    }
}
