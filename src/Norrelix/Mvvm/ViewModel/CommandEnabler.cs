/*
 * Enables or disables commands depending on whether every validation reports IsValid. It re-checks
 * whenever any validation signals an IsValid change.
 */
using System.Linq;
using System.ComponentModel;

namespace Norrelix.Mvvm.ViewModel
{
    public class CommandEnabler : Behaviour
    {
        protected IExposeValid[] Validations { get; set; }
        protected VmCommand[] Commands { get; set; }
        
        public CommandEnabler(IExposeValid[] validations, VmCommand command)
        {
            Validations = validations;
            Commands = new VmCommand[] { command };
            // Gives each validation an endpoint on IsValid. Assigning through the base setter
            // subscribes to every endpoint.
            BindingEndpoints = validations.Select((p) => new BindingEndpoint(p, "IsValid")).ToArray();
        }

        public CommandEnabler(IExposeValid[] validations, VmCommand[] commands)
        {
            Validations = validations;
            Commands = commands;
            BindingEndpoints = validations.Select((p) => new BindingEndpoint(p, "IsValid")).ToArray();
        }

        protected override void BindingEndpointOnPropertyChanged(BindingEndpoint bindingEndpoint)
        {
            // Re-evaluates all validations, not just the one that fired. For example, with valid
            // and invalid, the result is false and every command is disabled.
            var all = Validations.All((p) => p.IsValid);

            foreach (var command in Commands)
            {
                command.IsEnabled = all;
            }
        }
    }
}
