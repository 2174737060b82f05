// Replacement of Portable.Licensing.Validation (see License.cs): the checks a caller chains on a
// licence, run by AssertValidLicense.
using System;
using System.Collections.Generic;

namespace Portable.Licensing.Validation
{
    public interface IValidationFailure
    {
        string Message { get; }
        string HowToResolve { get; }
    }

    internal sealed class ValidationFailure : IValidationFailure
    {
        public string Message { get; set; }
        public string HowToResolve { get; set; }
    }

    public static class LicenseValidationExtensions
    {
        public static LicenseValidationChain Validate(this License license)
        {
            return new LicenseValidationChain(license);
        }
    }

    public sealed class LicenseValidationChain
    {
        private readonly License license;
        private readonly List<Validator> validators = new List<Validator>();

        internal LicenseValidationChain(License license)
        {
            this.license = license;
        }

        public LicenseValidationChain ExpirationDate()
        {
            return Add(l => l.Expiration > DateTime.Now, "The licence has expired.", "Renew the licence.");
        }

        public LicenseValidationChain Signature(string publicKey)
        {
            return Add(l => l.VerifySignature(publicKey), "The licence signature does not match its data.",
                "Use the licence file as it was issued.");
        }

        /// <summary>Applies the check added last only to licences that match predicate.</summary>
        public LicenseValidationChain When(Func<License, bool> predicate)
        {
            validators[validators.Count - 1].When = predicate;
            return this;
        }

        public LicenseValidationChain And()
        {
            return this;
        }

        /// <summary>The failures of the checks that apply, in the order they were added.</summary>
        public IEnumerable<IValidationFailure> AssertValidLicense()
        {
            foreach (Validator validator in validators)
            {
                if (validator.When(license) && !validator.Check(license))
                    yield return validator.Failure;
            }
        }

        private LicenseValidationChain Add(Func<License, bool> check, string message, string howToResolve)
        {
            validators.Add(new Validator
            {
                Check = check,
                When = l => true,
                Failure = new ValidationFailure { Message = message, HowToResolve = howToResolve },
            });
            return this;
        }

        private sealed class Validator
        {
            public Func<License, bool> Check;
            public Func<License, bool> When;
            public IValidationFailure Failure;
        }
    }
}
