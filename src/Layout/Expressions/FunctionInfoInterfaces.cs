/*
 * Declares the read-only contracts the expression checker uses to describe callable functions. A
 * function info holds indexed signatures, each signature pairs a return type with an indexed
 * collection of argument descriptions, and each argument description gives a type and whether it
 * may be left out. Both collections add an indexer and a count on top of enumeration, so callers
 * can walk them by position as well as by foreach.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace PritaNor.Blaise.Layout.Expressions
{
    /// ------------------------------------------------------------------------
    /// <summary> The description of a signature used for type checking</summary>
    /// ------------------------------------------------------------------------
    public interface ISignature
    {
        IArgumentTypeInfoCollection ArgumentTypes { get; }
        Type ReturnType { get; }
    }

    /// ------------------------------------------------------------------------
    /// <summary>Collection of ArgumentTypInfo</summary>
    /// ------------------------------------------------------------------------
    public interface IArgumentTypeInfoCollection : IEnumerable<IArgumentTypeInfo>
    {
        IArgumentTypeInfo this[int index] { get; }
        /// <summary>
        /// Count and the indexer let a caller match argument positions directly; the List-based
        /// collection in this namespace gets both from List without writing them itself.
        /// </summary>
        int Count { get; }
    }

    /// ------------------------------------------------------------------------
    /// <summary> The signatures of a function used for type checking</summary>
    /// ------------------------------------------------------------------------
    public interface IFunctionInfo : IEnumerable<ISignature>
    {
        ISignature this[int index] { get; }
        int Count { get; }
        bool IsAllowedArgumentCount(int argcount);
        ISignature GetSignature(int argcount);
    }

    /// ------------------------------------------------------------------------
    /// <summary>public interface with ArgumenTypInfo</summary>
    /// ------------------------------------------------------------------------
    public interface IArgumentTypeInfo
    {
        System.Type ArgumentType { get; }
        bool IsOptional { get; }
    }
}
