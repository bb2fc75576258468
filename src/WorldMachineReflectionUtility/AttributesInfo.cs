/*
 * Wraps one reflected member so callers can ask whether it carries a given attribute type, with or
 * without inherited ones.
 */
using System;
using System.Reflection;

namespace WorldMachineReflectionUtility
{
    public class AttributesInfo
    {
        MemberInfo member;

        public AttributesInfo(MemberInfo member)
        {
            this.member = member;
        }

        public bool HasAttribute<T>(bool inherit) where T : Attribute
        {
            return member.IsDefined(typeof(T), inherit);
        }
    }
}
