/*
 * Enumerator over no items. MoveNext always returns false, so Current is never valid and throws
 * InvalidOperationException. Dispose and Reset do nothing because there is no state, which lets a
 * single shared instance serve every caller.
 */
namespace IxvoTran.Spreadsheet.Wpf
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    internal sealed class EmptyConditionalFormatEnumerator : IEnumerator<IConditionalFormat>
    {
        private static EmptyConditionalFormatEnumerator instance;

        /// <summary>
        /// The constructor is private, so Instance is the only way to get one.
        /// </summary>
        private EmptyConditionalFormatEnumerator()
        {
        }

        public static EmptyConditionalFormatEnumerator Instance
        {
            get
            {
                // Created on first access and reused on every later access.
                if (instance == null) instance = new EmptyConditionalFormatEnumerator();

                return instance;
            }
        }

        /// <inheritdoc />
        public void Dispose()
        {
        }

        /// <inheritdoc />
        public bool MoveNext()
        {
            return false;
        }

        /// <inheritdoc />
        public void Reset()
        {
        }

        /// <inheritdoc />
        public IConditionalFormat Current => throw new InvalidOperationException();

        /// <inheritdoc />
        object IEnumerator.Current => throw new InvalidOperationException();
    }
}
