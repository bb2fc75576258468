/*
 * Group that accepts variables and nested variable groups, subclasses included.
 */
using System;

namespace WorldMachine
{
    public class VariablesGroup : Group
    {
        public override bool CanBeAdded(Type type)
        {
            return typeof(Variable).IsAssignableFrom(type) || typeof(VariablesGroup).IsAssignableFrom(type);
        }
    }
}
