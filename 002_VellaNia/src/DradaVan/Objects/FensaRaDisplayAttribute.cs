/*
 * Attribute carrying a single CanDisplay flag that defaults to true; both the field initializer
 * and the DefaultValue attribute state that default.
 */
using System;
using System.ComponentModel;

namespace VellaNia.DradaVan.Objects
{
    /// <summary>
    /// PropertyGridコントロール上にエトリを表示するか/しないかを表すアトリビュート
    /// </summary>
    public class FensaRaDisplayAttribute : Attribute
    {
        private bool canDisplay = true;

        [DefaultValue(true)]
        public bool CanDisplay
        {
            get { return canDisplay; }
            set { canDisplay = value; }
        }
    }
}
