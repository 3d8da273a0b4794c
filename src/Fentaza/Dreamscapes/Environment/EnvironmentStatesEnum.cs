/*
 * Names the states an environment can be in; Default is zero.
 */
using System;

namespace Fentaza.Dreamscapes.Environment
{
	public enum EnvironmentStates
	{
		Default,
		FirstInit,
		Decorate,
		Fix,
		EndDay,
		Dialogue,
		DecorateEditMode
	}
}
