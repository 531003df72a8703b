/*
 * Templates that can apply to an object definition automatically, guided by an ApplyAutomatically
 * expression; one overload also receives parameter values and a context provider.
 */
using PritaNor.Blaise.Layout.Expressions;
using PritaNor.Blaise.Layout.RenderInformation.ObjectDefinitions;
using PritaNor.Blaise.Layout.Types;

namespace PritaNor.Blaise.Layout.Controls
{
    public interface IAutomaticTemplate
    {
        Property<Expression> ApplyAutomatically { get;  }

        bool IsAutomaticallyApplicable(ObjectDefinition definition);

        bool IsAutomaticallyApplicable(ObjectDefinition definition, IParameterValueCollection parameterValues, IProvideContext contextProvider);

    }
}
