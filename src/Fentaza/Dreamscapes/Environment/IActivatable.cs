/*
 * Single-method contract for objects that can be switched on through Activate.
 */
using System;

namespace Fentaza.Dreamscapes.Environment
{
    public interface IActivatable
    {
        void Activate();
    }
}
