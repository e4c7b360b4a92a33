using System;
using System.Text.Json;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Sherpa_Regex.ViewModels;

namespace Sherpa_Regex.Views
{

public partial class MainWindow : Window
{
    private static bool IsBlackTheme(string name)
    {
        return name.IndexOf("BlackTheme", StringComparison.OrdinalIgnoreCase) >= 0;
    }
}

}

namespace Sherpa_Regex.ViewModels
{

public partial class MainWindowViewModel : ViewModelBase
{
    public string Greeting { get; } = "Welcome to Avalonia!";
}

public abstract class ViewModelBase : CommunityToolkit.Mvvm.ComponentModel.ObservableObject;

}

namespace Sherpa_Regex.Properties
{

using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Resources;
using System.Globalization;
using System.ComponentModel;

/// <summary>
///   Strongly-typed resource class for looking up localized strings, etc.
/// </summary>
[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
[DebuggerNonUserCode]
public class Resources
{

    private static ResourceManager resourceMan;

    private static CultureInfo resourceCulture;

    internal Resources()
    {
    }

    /// <summary>
    ///   Returns the cached ResourceManager instance used by this class.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public static ResourceManager ResourceManager
    {
        get
        {
            if (object.ReferenceEquals(resourceMan, null))
            {
                ResourceManager temp = new ResourceManager("Sherpa_Regex.Properties.Resources", typeof(Resources).Assembly);
                resourceMan = temp;
            }
            return resourceMan;
        }
    }

    /// <summary>
    ///   Overrides the current thread's CurrentUICulture property for all
    ///   resource lookups using this strongly typed resource class.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public static CultureInfo Culture
    {
        get
        {
            return resourceCulture;
        }
        set
        {
            resourceCulture = value;
        }
    }


    public static string Btn_Send => ResourceManager.GetString("Btn_Send", resourceCulture);

    public static string Btn_Test => ResourceManager.GetString("Btn_Test", resourceCulture);

    public static string Btn_Update => ResourceManager.GetString("Btn_Update", resourceCulture);

    public static string Column1 => ResourceManager.GetString("Column1", resourceCulture);

    public static string Header_Groups => ResourceManager.GetString("Header_Groups", resourceCulture);

    public static string Header_Parameters => ResourceManager.GetString("Header_Parameters", resourceCulture);

    public static string Header_Pattern => ResourceManager.GetString("Header_Pattern", resourceCulture);

    public static string Header_Request => ResourceManager.GetString("Header_Request", resourceCulture);

    public static string Header_Text => ResourceManager.GetString("Header_Text", resourceCulture);

    public static string Radio_DescribeTask => ResourceManager.GetString("Radio_DescribeTask", resourceCulture);

    public static string Radio_MatchAllPatterns => ResourceManager.GetString("Radio_MatchAllPatterns", resourceCulture);

    public static string Regex_Alternation_Description
    {
        get
        {
            return ResourceManager.GetString("Regex_Alternation_Description", resourceCulture);
        }
    }

    public static string Regex_Alternation_Symbol
    {
        get
        {
            return ResourceManager.GetString("Regex_Alternation_Symbol", resourceCulture);
        }
    }

    public static string Regex_AtLeastN_Description
    {
        get
        {
            return ResourceManager.GetString("Regex_AtLeastN_Description", resourceCulture);
        }
    }

    public static string Regex_AtLeastN_Symbol
    {
        get
        {
            return ResourceManager.GetString("Regex_AtLeastN_Symbol", resourceCulture);
        }
    }

    public static string Regex_AtLeastNLazy_Description
    {
        get
        {
            return ResourceManager.GetString("Regex_AtLeastNLazy_Description", resourceCulture);
        }
    }

    public static string Regex_AtLeastNLazy_Symbol
    {
        get
        {
            return ResourceManager.GetString("Regex_AtLeastNLazy_Symbol", resourceCulture);
        }
    }

    public static string Regex_Backreference_Description
    {
        get
        {
            return ResourceManager.GetString("Regex_Backreference_Description", resourceCulture);
        }
    }

    public static string Regex_Backreference_Symbol
    {
        get
        {
            return ResourceManager.GetString("Regex_Backreference_Symbol", resourceCulture);
        }
    }

    public static string Regex_BackslashA_Description
    {
        get
        {
            return ResourceManager.GetString("Regex_BackslashA_Description", resourceCulture);
        }
    }

    public static string Regex_BackslashA_Symbol
    {
        get
        {
            return ResourceManager.GetString("Regex_BackslashA_Symbol", resourceCulture);
        }
    }

    public static string Regex_BackslashB_Lower_Description
    {
        get
        {
            return ResourceManager.GetString("Regex_BackslashB_Lower_Description", resourceCulture);
        }
    }

    public static string Regex_BackslashB_Lower_Symbol
    {
        get
        {
            return ResourceManager.GetString("Regex_BackslashB_Lower_Symbol", resourceCulture);
        }
    }

    public static string Regex_BackslashB_Upper_Description
    {
        get
        {
            return ResourceManager.GetString("Regex_BackslashB_Upper_Description", resourceCulture);
        }
    }

    public static string Regex_BackslashB_Upper_Symbol
    {
        get
        {
            return ResourceManager.GetString("Regex_BackslashB_Upper_Symbol", resourceCulture);
        }
    }

    public static string Regex_BackslashG_Description
    {
        get
        {
            return ResourceManager.GetString("Regex_BackslashG_Description", resourceCulture);
        }
    }

    public static string Regex_BackslashG_Symbol
    {
        get
        {
            return ResourceManager.GetString("Regex_BackslashG_Symbol", resourceCulture);
        }
    }

    public static string Regex_BackslashZ_Lower_Description
    {
        get
        {
            return ResourceManager.GetString("Regex_BackslashZ_Lower_Description", resourceCulture);
        }
    }

    public static string Regex_BackslashZ_Lower_Symbol
    {
        get
        {
            return ResourceManager.GetString("Regex_BackslashZ_Lower_Symbol", resourceCulture);
        }
    }

    public static string Regex_BackslashZ_Upper_Description
    {
        get
        {
            return ResourceManager.GetString("Regex_BackslashZ_Upper_Description", resourceCulture);
        }
    }

    public static string Regex_BackslashZ_Upper_Symbol
    {
        get
        {
            return ResourceManager.GetString("Regex_BackslashZ_Upper_Symbol", resourceCulture);
        }
    }

    public static string Regex_BalancingGroup_Description
    {
        get
        {
            return ResourceManager.GetString("Regex_BalancingGroup_Description", resourceCulture);
        }
    }

    public static string Regex_BalancingGroup_Symbol
    {
        get
        {
            return ResourceManager.GetString("Regex_BalancingGroup_Symbol", resourceCulture);
        }
    }

    public static string Regex_CapturingGroup_Description
    {
        get
        {
            return ResourceManager.GetString("Regex_CapturingGroup_Description", resourceCulture);
        }
    }

    public static string Regex_CapturingGroup_Symbol
    {
        get
        {
            return ResourceManager.GetString("Regex_CapturingGroup_Symbol", resourceCulture);
        }
    }

    public static string Regex_Caret_Description
    {
        get
        {
            return ResourceManager.GetString("Regex_Caret_Description", resourceCulture);
        }
    }

    public static string Regex_Caret_Symbol
    {
        get
        {
            return ResourceManager.GetString("Regex_Caret_Symbol", resourceCulture);
        }
    }

    public static string Regex_CharAny_Description
    {
        get
        {
            return ResourceManager.GetString("Regex_CharAny_Description", resourceCulture);
        }
    }

    public static string Regex_CharAny_Symbol
    {
        get
        {
            return ResourceManager.GetString("Regex_CharAny_Symbol", resourceCulture);
        }
    }

    public static string Regex_CharAnyOf_Description
    {
        get
        {
            return ResourceManager.GetString("Regex_CharAnyOf_Description", resourceCulture);
        }
    }

    public static string Regex_CharAnyOf_Symbol
    {
        get
        {
            return ResourceManager.GetString("Regex_CharAnyOf_Symbol", resourceCulture);
        }
    }

    public static string Regex_CharDigit_Description
    {
        get
        {
            return ResourceManager.GetString("Regex_CharDigit_Description", resourceCulture);
        }
    }

    public static string Regex_CharDigit_Symbol
    {
        get
        {
            return ResourceManager.GetString("Regex_CharDigit_Symbol", resourceCulture);
        }
    }

    public static string Regex_CharNonDigit_Description
    {
        get
        {
            return ResourceManager.GetString("Regex_CharNonDigit_Description", resourceCulture);
        }
    }

    public static string Regex_CharNonDigit_Symbol
    {
        get
        {
            return ResourceManager.GetString("Regex_CharNonDigit_Symbol", resourceCulture);
        }
    }

    public static string Regex_CharNoneOf_Description
    {
        get
        {
            return ResourceManager.GetString("Regex_CharNoneOf_Description", resourceCulture);
        }
    }

    public static string Regex_CharNoneOf_Symbol
    {
        get
        {
            return ResourceManager.GetString("Regex_CharNoneOf_Symbol", resourceCulture);
        }
    }

    public static string Regex_CharNonSpace_Description
    {
        get
        {
            return ResourceManager.GetString("Regex_CharNonSpace_Description", resourceCulture);
        }
    }

    public static string Regex_CharNonSpace_Symbol
    {
        get
        {
            return ResourceManager.GetString("Regex_CharNonSpace_Symbol", resourceCulture);
        }
    }

    public static string Regex_CharNonWord_Description
    {
        get
        {
            return ResourceManager.GetString("Regex_CharNonWord_Description", resourceCulture);
        }
    }

    public static string Regex_CharNonWord_Symbol
    {
        get
        {
            return ResourceManager.GetString("Regex_CharNonWord_Symbol", resourceCulture);
        }
    }

    public static string Regex_CharRange_Description
    {
        get
        {
            return ResourceManager.GetString("Regex_CharRange_Description", resourceCulture);
        }
    }

    public static string Regex_CharRange_Symbol
    {
        get
        {
            return ResourceManager.GetString("Regex_CharRange_Symbol", resourceCulture);
        }
    }

    public static string Regex_CharSpace_Description
    {
        get
        {
            return ResourceManager.GetString("Regex_CharSpace_Description", resourceCulture);
        }
    }

    public static string Regex_CharSpace_Symbol
    {
        get
        {
            return ResourceManager.GetString("Regex_CharSpace_Symbol", resourceCulture);
        }
    }

    public static string Regex_CharWord_Description
    {
        get
        {
            return ResourceManager.GetString("Regex_CharWord_Description", resourceCulture);
        }
    }

    public static string Regex_CharWord_Symbol
    {
        get
        {
            return ResourceManager.GetString("Regex_CharWord_Symbol", resourceCulture);
        }
    }

    public static string Regex_ConditionalByExpression_Description
    {
        get
        {
            return ResourceManager.GetString("Regex_ConditionalByExpression_Description", resourceCulture);
        }
    }

    public static string Regex_ConditionalByExpression_Symbol
    {
        get
        {
            return ResourceManager.GetString("Regex_ConditionalByExpression_Symbol", resourceCulture);
        }
    }

    public static string Regex_ConditionalByName_Description
    {
        get
        {
            return ResourceManager.GetString("Regex_ConditionalByName_Description", resourceCulture);
        }
    }

    public static string Regex_ConditionalByName_Symbol
    {
        get
        {
            return ResourceManager.GetString("Regex_ConditionalByName_Symbol", resourceCulture);
        }
    }

    public static string Regex_Dollar
    {
        get
        {
            return ResourceManager.GetString("Regex_Dollar", resourceCulture);
        }
    }

    public static string Regex_Dollar_Description
    {
        get
        {
            return ResourceManager.GetString("Regex_Dollar_Description", resourceCulture);
        }
    }

    public static string Regex_Dollar_Symbol
    {
        get
        {
            return ResourceManager.GetString("Regex_Dollar_Symbol", resourceCulture);
        }
    }

    public static string Regex_EscapeA_Description
    {
        get
        {
            return ResourceManager.GetString("Regex_EscapeA_Description", resourceCulture);
        }
    }

    public static string Regex_EscapeA_Symbol
    {
        get
        {
            return ResourceManager.GetString("Regex_EscapeA_Symbol", resourceCulture);
        }
    }

    public static string Regex_EscapeBackspace_Description
    {
        get
        {
            return ResourceManager.GetString("Regex_EscapeBackspace_Description", resourceCulture);
        }
    }

    public static string Regex_EscapeBackspace_Symbol
    {
        get
        {
            return ResourceManager.GetString("Regex_EscapeBackspace_Symbol", resourceCulture);
        }
    }

    public static string Regex_EscapeE_Description
    {
        get
        {
            return ResourceManager.GetString("Regex_EscapeE_Description", resourceCulture);
        }
    }

    public static string Regex_EscapeE_Symbol
    {
        get
        {
            return ResourceManager.GetString("Regex_EscapeE_Symbol", resourceCulture);
        }
    }

    public static string Regex_EscapeF_Description
    {
        get
        {
            return ResourceManager.GetString("Regex_EscapeF_Description", resourceCulture);
        }
    }

    public static string Regex_EscapeF_Symbol
    {
        get
        {
            return ResourceManager.GetString("Regex_EscapeF_Symbol", resourceCulture);
        }
    }

    public static string Regex_EscapeN_Description
    {
        get
        {
            return ResourceManager.GetString("Regex_EscapeN_Description", resourceCulture);
        }
    }

    public static string Regex_EscapeN_Symbol
    {
        get
        {
            return ResourceManager.GetString("Regex_EscapeN_Symbol", resourceCulture);
        }
    }

    public static string Regex_EscapeR_Description
    {
        get
        {
            return ResourceManager.GetString("Regex_EscapeR_Description", resourceCulture);
        }
    }

    public static string Regex_EscapeR_Symbol
    {
        get
        {
            return ResourceManager.GetString("Regex_EscapeR_Symbol", resourceCulture);
        }
    }

    public static string Regex_EscapeT_Description
    {
        get
        {
            return ResourceManager.GetString("Regex_EscapeT_Description", resourceCulture);
        }
    }

    public static string Regex_EscapeT_Symbol
    {
        get
        {
            return ResourceManager.GetString("Regex_EscapeT_Symbol", resourceCulture);
        }
    }

    public static string Regex_EscapeV_Description
    {
        get
        {
            return ResourceManager.GetString("Regex_EscapeV_Description", resourceCulture);
        }
    }

    public static string Regex_EscapeV_Symbol
    {
        get
        {
            return ResourceManager.GetString("Regex_EscapeV_Symbol", resourceCulture);
        }
    }

    public static string Regex_ExactN_Description
    {
        get
        {
            return ResourceManager.GetString("Regex_ExactN_Description", resourceCulture);
        }
    }

    public static string Regex_ExactN_Symbol
    {
        get
        {
            return ResourceManager.GetString("Regex_ExactN_Symbol", resourceCulture);
        }
    }

    public static string Regex_ExactNLazy_Description
    {
        get
        {
            return ResourceManager.GetString("Regex_ExactNLazy_Description", resourceCulture);
        }
    }

    public static string Regex_ExactNLazy_Symbol
    {
        get
        {
            return ResourceManager.GetString("Regex_ExactNLazy_Symbol", resourceCulture);
        }
    }

    public static string Regex_InlineComment_Description
    {
        get
        {
            return ResourceManager.GetString("Regex_InlineComment_Description", resourceCulture);
        }
    }

    public static string Regex_InlineComment_Symbol
    {
        get
        {
            return ResourceManager.GetString("Regex_InlineComment_Symbol", resourceCulture);
        }
    }

    public static string Regex_NamedBackreference_Description
    {
        get
        {
            return ResourceManager.GetString("Regex_NamedBackreference_Description", resourceCulture);
        }
    }

    public static string Regex_NamedBackreference_Symbol
    {
        get
        {
            return ResourceManager.GetString("Regex_NamedBackreference_Symbol", resourceCulture);
        }
    }

    public static string Regex_NamedGroup_Description
    {
        get
        {
            return ResourceManager.GetString("Regex_NamedGroup_Description", resourceCulture);
        }
    }

    public static string Regex_NamedGroup_Symbol
    {
        get
        {
            return ResourceManager.GetString("Regex_NamedGroup_Symbol", resourceCulture);
        }
    }

    public static string Regex_NegativeLookahead_Description
    {
        get
        {
            return ResourceManager.GetString("Regex_NegativeLookahead_Description", resourceCulture);
        }
    }

    public static string Regex_NegativeLookahead_Symbol
    {
        get
        {
            return ResourceManager.GetString("Regex_NegativeLookahead_Symbol", resourceCulture);
        }
    }

    public static string Regex_NegativeLookbehind_Description
    {
        get
        {
            return ResourceManager.GetString("Regex_NegativeLookbehind_Description", resourceCulture);
        }
    }

    public static string Regex_NegativeLookbehind_Symbol
    {
        get
        {
            return ResourceManager.GetString("Regex_NegativeLookbehind_Symbol", resourceCulture);
        }
    }

    public static string Regex_NonBacktrackingGroup_Description
    {
        get
        {
            return ResourceManager.GetString("Regex_NonBacktrackingGroup_Description", resourceCulture);
        }
    }

    public static string Regex_NonBacktrackingGroup_Symbol
    {
        get
        {
            return ResourceManager.GetString("Regex_NonBacktrackingGroup_Symbol", resourceCulture);
        }
    }

    public static string Regex_NonCapturingGroup_Description
    {
        get
        {
            return ResourceManager.GetString("Regex_NonCapturingGroup_Description", resourceCulture);
        }
    }

    public static string Regex_NonCapturingGroup_Symbol
    {
        get
        {
            return ResourceManager.GetString("Regex_NonCapturingGroup_Symbol", resourceCulture);
        }
    }

    public static string Regex_NtoM_Description
    {
        get
        {
            return ResourceManager.GetString("Regex_NtoM_Description", resourceCulture);
        }
    }

    public static string Regex_NtoM_Symbol
    {
        get
        {
            return ResourceManager.GetString("Regex_NtoM_Symbol", resourceCulture);
        }
    }

    public static string Regex_NtoMLazy_Description
    {
        get
        {
            return ResourceManager.GetString("Regex_NtoMLazy_Description", resourceCulture);
        }
    }

    public static string Regex_NtoMLazy_Symbol
    {
        get
        {
            return ResourceManager.GetString("Regex_NtoMLazy_Symbol", resourceCulture);
        }
    }

    public static string Regex_OptionsInline_Description
    {
        get
        {
            return ResourceManager.GetString("Regex_OptionsInline_Description", resourceCulture);
        }
    }

    public static string Regex_OptionsInline_Symbol
    {
        get
        {
            return ResourceManager.GetString("Regex_OptionsInline_Symbol", resourceCulture);
        }
    }

    public static string Regex_OptionsInSubexpression_Description
    {
        get
        {
            return ResourceManager.GetString("Regex_OptionsInSubexpression_Description", resourceCulture);
        }
    }

    public static string Regex_OptionsInSubexpression_Symbol
    {
        get
        {
            return ResourceManager.GetString("Regex_OptionsInSubexpression_Symbol", resourceCulture);
        }
    }

    public static string Regex_P_UnicodeName_Description
    {
        get
        {
            return ResourceManager.GetString("Regex_P_UnicodeName_Description", resourceCulture);
        }
    }

    public static string Regex_P_UnicodeName_Symbol
    {
        get
        {
            return ResourceManager.GetString("Regex_P_UnicodeName_Symbol", resourceCulture);
        }
    }

    public static string Regex_P_UnicodeNameNegated_Description
    {
        get
        {
            return ResourceManager.GetString("Regex_P_UnicodeNameNegated_Description", resourceCulture);
        }
    }

    public static string Regex_P_UnicodeNameNegated_Symbol
    {
        get
        {
            return ResourceManager.GetString("Regex_P_UnicodeNameNegated_Symbol", resourceCulture);
        }
    }

    public static string Regex_Plus_Description
    {
        get
        {
            return ResourceManager.GetString("Regex_Plus_Description", resourceCulture);
        }
    }

    public static string Regex_Plus_Symbol
    {
        get
        {
            return ResourceManager.GetString("Regex_Plus_Symbol", resourceCulture);
        }
    }

    public static string Regex_PlusLazy_Description
    {
        get
        {
            return ResourceManager.GetString("Regex_PlusLazy_Description", resourceCulture);
        }
    }

    public static string Regex_PlusLazy_Symbol
    {
        get
        {
            return ResourceManager.GetString("Regex_PlusLazy_Symbol", resourceCulture);
        }
    }

    public static string Regex_PositiveLookahead_Description
    {
        get
        {
            return ResourceManager.GetString("Regex_PositiveLookahead_Description", resourceCulture);
        }
    }

    public static string Regex_PositiveLookahead_Symbol
    {
        get
        {
            return ResourceManager.GetString("Regex_PositiveLookahead_Symbol", resourceCulture);
        }
    }

    public static string Regex_PositiveLookbehind_Description
    {
        get
        {
            return ResourceManager.GetString("Regex_PositiveLookbehind_Description", resourceCulture);
        }
    }

    public static string Regex_PositiveLookbehind_Symbol
    {
        get
        {
            return ResourceManager.GetString("Regex_PositiveLookbehind_Symbol", resourceCulture);
        }
    }

    public static string Regex_QuestionMark_Description
    {
        get
        {
            return ResourceManager.GetString("Regex_QuestionMark_Description", resourceCulture);
        }
    }

    public static string Regex_QuestionMark_Symbol
    {
        get
        {
            return ResourceManager.GetString("Regex_QuestionMark_Symbol", resourceCulture);
        }
    }

    public static string Regex_QuestionMarkLazy_Description
    {
        get
        {
            return ResourceManager.GetString("Regex_QuestionMarkLazy_Description", resourceCulture);
        }
    }

    public static string Regex_QuestionMarkLazy_Symbol
    {
        get
        {
            return ResourceManager.GetString("Regex_QuestionMarkLazy_Symbol", resourceCulture);
        }
    }

    public static string Regex_ReplaceAfterMatch_Description
    {
        get
        {
            return ResourceManager.GetString("Regex_ReplaceAfterMatch_Description", resourceCulture);
        }
    }

    public static string Regex_ReplaceAfterMatch_Symbol
    {
        get
        {
            return ResourceManager.GetString("Regex_ReplaceAfterMatch_Symbol", resourceCulture);
        }
    }

    public static string Regex_ReplaceBeforeMatch_Description
    {
        get
        {
            return ResourceManager.GetString("Regex_ReplaceBeforeMatch_Description", resourceCulture);
        }
    }

    public static string Regex_ReplaceBeforeMatch_Symbol
    {
        get
        {
            return ResourceManager.GetString("Regex_ReplaceBeforeMatch_Symbol", resourceCulture);
        }
    }

    public static string Regex_ReplaceByName_Description
    {
        get
        {
            return ResourceManager.GetString("Regex_ReplaceByName_Description", resourceCulture);
        }
    }

    public static string Regex_ReplaceByName_Symbol
    {
        get
        {
            return ResourceManager.GetString("Regex_ReplaceByName_Symbol", resourceCulture);
        }
    }

    public static string Regex_ReplaceByNumber_Description
    {
        get
        {
            return ResourceManager.GetString("Regex_ReplaceByNumber_Description", resourceCulture);
        }
    }

    public static string Regex_ReplaceByNumber_Symbol
    {
        get
        {
            return ResourceManager.GetString("Regex_ReplaceByNumber_Symbol", resourceCulture);
        }
    }

    public static string Regex_ReplaceEntireInput_Description
    {
        get
        {
            return ResourceManager.GetString("Regex_ReplaceEntireInput_Description", resourceCulture);
        }
    }

    public static string Regex_ReplaceEntireInput_Symbol
    {
        get
        {
            return ResourceManager.GetString("Regex_ReplaceEntireInput_Symbol", resourceCulture);
        }
    }

    public static string Regex_ReplaceEntireMatch_Description
    {
        get
        {
            return ResourceManager.GetString("Regex_ReplaceEntireMatch_Description", resourceCulture);
        }
    }

    public static string Regex_ReplaceEntireMatch_Symbol
    {
        get
        {
            return ResourceManager.GetString("Regex_ReplaceEntireMatch_Symbol", resourceCulture);
        }
    }

    public static string Regex_ReplaceLastCaptured_Description
    {
        get
        {
            return ResourceManager.GetString("Regex_ReplaceLastCaptured_Description", resourceCulture);
        }
    }

    public static string Regex_ReplaceLastCaptured_Symbol
    {
        get
        {
            return ResourceManager.GetString("Regex_ReplaceLastCaptured_Symbol", resourceCulture);
        }
    }

    public static string Regex_ReplaceLiteralDollar_Description
    {
        get
        {
            return ResourceManager.GetString("Regex_ReplaceLiteralDollar_Description", resourceCulture);
        }
    }

    public static string Regex_ReplaceLiteralDollar_Symbol
    {
        get
        {
            return ResourceManager.GetString("Regex_ReplaceLiteralDollar_Symbol", resourceCulture);
        }
    }

    public static string Regex_Star_Description
    {
        get
        {
            return ResourceManager.GetString("Regex_Star_Description", resourceCulture);
        }
    }

    public static string Regex_Star_Symbol
    {
        get
        {
            return ResourceManager.GetString("Regex_Star_Symbol", resourceCulture);
        }
    }

    public static string Regex_StarLazy_Description
    {
        get
        {
            return ResourceManager.GetString("Regex_StarLazy_Description", resourceCulture);
        }
    }

    public static string Regex_StarLazy_Symbol
    {
        get
        {
            return ResourceManager.GetString("Regex_StarLazy_Symbol", resourceCulture);
        }
    }

    public static string Regex_XModeComment_Description
    {
        get
        {
            return ResourceManager.GetString("Regex_XModeComment_Description", resourceCulture);
        }
    }

    public static string Regex_XModeComment_Symbol
    {
        get
        {
            return ResourceManager.GetString("Regex_XModeComment_Symbol", resourceCulture);
        }
    }

    public static string SubTab_SmartAssistant {
        get {
            return ResourceManager.GetString("SubTab_SmartAssistant", resourceCulture);
        }
    }

    public static string SubTab_Testing {
        get {
            return ResourceManager.GetString("SubTab_Testing", resourceCulture);
        }
    }

    public static string Tab_Anchor {
        get {
            return ResourceManager.GetString("Tab_Anchor", resourceCulture);
        }
    }

    public static string Tab_CharacterClasses {
        get {
            return ResourceManager.GetString("Tab_CharacterClasses", resourceCulture);
        }
    }

    public static string Tab_Escaping {
        get {
            return ResourceManager.GetString("Tab_Escaping", resourceCulture);
        }
    }

    public static string Tab_Groups {
        get {
            return ResourceManager.GetString("Tab_Groups", resourceCulture);
        }
    }

    public static string Tab_Miscellaneous {
        get {
            return ResourceManager.GetString("Tab_Miscellaneous", resourceCulture);
        }
    }

    public static string Tab_Parameters {
        get {
            return ResourceManager.GetString("Tab_Parameters", resourceCulture);
        }
    }

    public static string Tab_Quantifiers {
        get {
            return ResourceManager.GetString("Tab_Quantifiers", resourceCulture);
        }
    }

    public static string Tab_Replacements {
        get {
            return ResourceManager.GetString("Tab_Replacements", resourceCulture);
        }
    }

    public static string Window_Title {
        get {
            return ResourceManager.GetString("Window_Title", resourceCulture);
        }
    }
}

}
