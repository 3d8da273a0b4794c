/*
 * Single-method contract for objects that can be switched off through Deactivate.
 */
using System;

namespace Fentaza.Dreamscapes.Environment
{
    public interface IDeactivatable
    {
        void Deactivate();
    }
}
