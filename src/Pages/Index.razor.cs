using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using REMSView.Libraries;
using static REMSView.Properties.DefaultSettings;

namespace REMSView.Pages;

// Index.razor.cs - Main page of the REMSView application
// This component renders the navigation bar, the results table and the modal dialogs,
// and holds the logic behind them: selecting validation rules, validating a data file,
// showing the format/help documents and saving the results.
//
// Blazor Interactivity Model:
// Each navigation button is wired to one of the methods below through an onclick event callback.
// When the handler completes, Blazor automatically re-renders the component.
//
// Inheritance from ComponentBase:
// This class inherits from ComponentBase, which provides the core Blazor framework functionality:
//   - Component lifecycle methods (OnInitialized, OnInitializedAsync, SetParametersAsync, etc.)
//   - Automatic re-rendering after event handlers
//   Reference: https://learn.microsoft.com/en-us/aspnet/core/blazor/components/component-lifecycle
//
// MAUI Platform Services:
// Microsoft.Maui.Storage.FileSystem is used to read the HTML documents packaged with the app.

// Routable Blazor component that displays the main REMSView UI including navigation buttons,
// modal dialogs, and data validation results
//
// [Route("/")]: This attribute sets the URL route for this page
//   "/" = the home page/root URL of the application
// Reference: https://learn.microsoft.com/en-us/aspnet/core/blazor/fundamentals/routing
[Route("/")]
public class Index : ComponentBase
{
    // CSS class shared by all rule group fieldsets
    private const string FieldsetClass = "h-100 form-group border rounded";

    // Modal dialog components
    // These properties hold references to the modal dialogs rendered in BuildRenderTree
    // The modals are displayed/hidden using the Modal component's Open() and Close() methods
    private Modal? rulesModal { get; set; }
    private Modal? formatModal { get; set; }
    private Modal? helpModal { get; set; }
    private Modal? rulesHelpModal { get; set; }

    // Dynamic markup content
    // These strings hold the HTML content for help/format/rules modals
    // MarkupString type allows rendering HTML content without encoding
    // Reference: https://learn.microsoft.com/en-us/aspnet/core/blazor/components/markup-components
    private MarkupString helpBody { get; set; }
    private MarkupString formatBody { get; set; }
    private MarkupString rulesHelpBody { get; set; }

    // File and directory paths
    private string? fileName = null;
    private string? filePath = null;
    private string? path = null;
    private string? saveDirectory = null;

    // Distribution statistics of the last validated file
    private REMSView.Libraries.Distributions? distSet;

    // Validation rule checkboxes (CB1-CB29 correspond to 29 validation rules)
    // Each checkbox is bound two-way: its "checked" value comes from the property
    // and its onchange event writes the new value back
    // Reference: https://learn.microsoft.com/en-us/aspnet/core/blazor/components/data-binding
    private bool CB1 { get; set; }
    private bool CB2 { get; set; }
    private bool CB3 { get; set; }
    private bool CB4 { get; set; }
    private bool CB5 { get; set; }
    private bool _cb6;
    private bool CB6
    {
        get => _cb6;
        set
        {
            // The field is stored before CB6Changed runs, because that handler reads CB6 back
            // through this getter.
            _cb6 = value;
            CB6Changed();
        }
    }
    private bool CB7 { get; set; }
    private bool _cb8;
    private bool CB8
    {
        get => _cb8;
        set
        {
            // As with CB6, the field is stored first so CB8Changed sees the new value.
            _cb8 = value;
            CB8Changed();
        }
    }
    private bool CB9 { get; set; }
    private bool CB10 { get; set; }
    private bool CB11 { get; set; }
    private bool CB12 { get; set; }
    private bool CB13 { get; set; }
    private bool CB14 { get; set; }
    private bool CB15 { get; set; }
    private bool CB16 { get; set; }
    private bool CB17 { get; set; }
    private bool CB18 { get; set; }
    private bool CB19 { get; set; }
    private bool CB20 { get; set; }
    private bool CB21 { get; set; }
    private bool CB22 { get; set; }
    private bool CB23 { get; set; }
    private bool CB24 { get; set; }
    private bool CB25 { get; set; }
    private bool CB26 { get; set; }
    private bool CB27 { get; set; }
    private bool CB28 { get; set; }
    private bool CB29 { get; set; }

    // Header line for the results output
    public string HEADER_LINE = "YR..ORG....FAC............T.PIDNUMBER.......IDTFIRST.........................MIDDLE..............LAST..........................BIRTH...GOCCMEBEGIN...END.....EDTOT..C.EDNEUT.C.EqD-EyeC.EqD-WB.C.EqD-UR.C.EqD-UL.C.EqD-LR.C.EqD-LL.C.CED....C.RAD1...RAD2...RAD3...RAD4...RAD5...RAD6...GONADS.BREAST.MARROW.LUNGS..THYROIDBONE...COLON..STOMACHBLADDERLIVER..ESOPH..SKIN...REMAIN.TED....TOD....FETUS..COMMENTS....................................................................................................................................";

    // Validation status
    protected bool validationRun { get; set; }

    // Checkbox disabled states
    protected bool CB6NotChecked { get; set; }
    protected bool CB8NotChecked { get; set; }

    public string RESULTS_IN_QUESTION = (" Note: The results of this report are in question due to the errors \n" +
        "       found during validation.");

    /// <summary>
    /// The report starts as one record's width of spaces, so the results cell has content before
    /// any file is validated.
    /// </summary>
    public string currentRes = new String(' ', MaxRecordLineLength);

    // Renders the page: navigation bar, results table, footer and the four modal dialogs
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Navigation bar with the main actions
        builder.OpenElement(0, "nav");
        builder.AddAttribute(1, "class", "fixed-top p-3 bg-white shadow");
        builder.OpenElement(2, "ul");
        builder.AddAttribute(3, "class", "nav nav-pills nav-fill");
        AddNavButton(builder, 4, "nav-link active", "Validate Data", EventCallback.Factory.Create<MouseEventArgs>(this, ProcessDataFile));
        AddNavButton(builder, 5, "nav-link", "Select Rules", EventCallback.Factory.Create<MouseEventArgs>(this, LoadRules));
        AddNavButton(builder, 6, "nav-link", "Save Results", EventCallback.Factory.Create<MouseEventArgs>(this, SaveResults));
        AddNavButton(builder, 7, "nav-link", "Show Format", EventCallback.Factory.Create<MouseEventArgs>(this, ShowFormat));
        AddNavButton(builder, 8, "nav-link", "Help", EventCallback.Factory.Create<MouseEventArgs>(this, ShowHelp));
        builder.CloseElement();
        builder.CloseElement();

        // Results table: header line and the accumulated validation report
        builder.OpenElement(9, "main");
        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "fixed-table-wrap");
        builder.OpenElement(12, "table");
        builder.AddAttribute(13, "class", "table table-borderless main-table");
        builder.OpenElement(14, "thead");
        builder.OpenElement(15, "tr");
        builder.OpenElement(16, "th");
        builder.AddContent(17, HEADER_LINE);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.OpenElement(18, "tbody");
        builder.OpenElement(19, "tr");
        builder.OpenElement(20, "td");
        builder.AddContent(21, currentRes);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        builder.AddMarkupContent(22, "<footer class=\"footer fixed-bottom bg-dark small border-top text-white\"><div class=\"container text-center p-3\"><p class=\"mb-1\">REMSView Data Validation Application - Version 4.0</p></div></footer>");

        // Modal dialogs
        AddDocumentModal(builder, 23, "helpModalLabel", "REMSView 4.0 Help", helpBody,
            () => helpModal.Close(), modal => helpModal = modal);
        AddDocumentModal(builder, 24, "formatModalLabel", "REMSView Data File Format", formatBody,
            () => formatModal.Close(), modal => formatModal = modal);
        AddRulesModal(builder, 25);
        AddDocumentModal(builder, 26, "rulesHelpModalLabel", "REMSView 4.0 Validation Rules Help", rulesHelpBody,
            () => rulesHelpModal.Close(), modal => rulesHelpModal = modal);
    }

    // Renders one navigation bar entry with its button
    private void AddNavButton(RenderTreeBuilder builder, int sequence, string buttonClass, string text, EventCallback<MouseEventArgs> onClick)
    {
        // Each helper opens its own region, so its child sequence numbers restart at 0 without
        // clashing with the caller's numbers.
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "li");
        builder.AddAttribute(1, "class", "nav-item mx-2");
        builder.OpenElement(2, "button");
        builder.AddAttribute(3, "class", buttonClass);
        builder.AddAttribute(4, "onclick", onClick);
        builder.AddContent(5, text);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    // Renders a modal that shows an HTML document with a title and Close buttons
    private void AddDocumentModal(RenderTreeBuilder builder, int sequence, string labelId, string title,
        MarkupString body, Action close, Action<Modal> capture)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<Modal>(0);
        builder.AddAttribute(1, "Header", (RenderFragment)(header =>
        {
            header.AddMarkupContent(0, $"<h1 class=\"modal-title fs-5\" id=\"{labelId}\">{title}</h1>");
            header.OpenElement(1, "button");
            header.AddAttribute(2, "type", "button");
            header.AddAttribute(3, "class", "btn-close");
            header.AddAttribute(4, "data-bs-dismiss", "modal");
            header.AddAttribute(5, "aria-label", "Close");
            header.AddAttribute(6, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, close));
            header.CloseElement();
        }));
        builder.AddAttribute(2, "Body", (RenderFragment)(content => content.AddContent(0, body)));
        builder.AddAttribute(3, "Footer", (RenderFragment)(footer =>
        {
            footer.OpenElement(0, "button");
            footer.AddAttribute(1, "type", "button");
            footer.AddAttribute(2, "class", "btn btn-secondary");
            footer.AddAttribute(3, "data-bs-dismiss", "modal");
            footer.AddAttribute(4, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, close));
            footer.AddContent(5, "Close");
            footer.CloseElement();
        }));
        // This capture fills the matching Modal property. Until the first render has run, those
        // properties are null and the Show methods would fail.
        builder.AddComponentReferenceCapture(4, value => capture((Modal)value));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    // Renders the Validation Rules Selection modal
    private void AddRulesModal(RenderTreeBuilder builder, int sequence)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<Modal>(0);
        builder.AddAttribute(1, "Header", (RenderFragment)(header =>
        {
            header.AddMarkupContent(0, "<h1 class=\"modal-title fs-5\" id=\"rulesModalLabel\">Validation Rules Selection</h1>");
            header.OpenElement(1, "button");
            header.AddAttribute(2, "class", "float-end pop-over btn btn-link");
            header.OpenElement(3, "i");
            header.AddAttribute(4, "class", "fas fa-question-circle fa-lg");
            header.AddAttribute(5, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ShowRulesHelp));
            header.CloseElement();
            header.CloseElement();
        }));
        builder.AddAttribute(2, "Body", (RenderFragment)BuildRulesBody);
        builder.AddAttribute(3, "Footer", (RenderFragment)(footer =>
        {
            footer.OpenElement(0, "button");
            footer.AddAttribute(1, "type", "button");
            footer.AddAttribute(2, "class", "btn btn-secondary me-auto");
            footer.AddAttribute(3, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ResetRules));
            footer.AddContent(4, "Set Defaults");
            footer.CloseElement();

            footer.OpenElement(5, "button");
            footer.AddAttribute(6, "type", "button");
            footer.AddAttribute(7, "class", "btn btn-secondary");
            footer.AddAttribute(8, "data-bs-dismiss", "modal");
            footer.AddAttribute(9, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => rulesModal.Close()));
            footer.AddContent(10, "Cancel");
            footer.CloseElement();

            footer.OpenElement(11, "button");
            footer.AddAttribute(12, "type", "button");
            footer.AddAttribute(13, "class", "btn btn-primary");
            footer.AddAttribute(14, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SaveRules));
            footer.AddContent(15, "Save Selection");
            footer.CloseElement();
        }));
        builder.AddComponentReferenceCapture(4, value => rulesModal = (Modal)value);
        builder.CloseComponent();
        builder.CloseRegion();
    }

    // Renders the rule checkboxes, grouped in fieldsets
    private void BuildRulesBody(RenderTreeBuilder body)
    {
        body.OpenElement(0, "div");
        body.AddAttribute(1, "class", "row mb-3");

        body.OpenElement(2, "div");
        body.AddAttribute(3, "class", "col-6");
        body.OpenElement(4, "fieldset");
        body.AddAttribute(5, "class", FieldsetClass);
        body.AddMarkupContent(6, Legend("Personal Information"));
        AddRuleCheckbox(body, 7, "cb1", "First and last name required", CB1, value => CB1 = value);
        AddRuleCheckbox(body, 8, "cb2", "Flag special charaters in name fields", CB2, value => CB2 = value);
        AddRuleCheckbox(body, 9, "cb3", "Flag 'test' / 'train' sunstrings in name fields", CB3, value => CB3 = value);
        AddRuleCheckbox(body, 10, "cb4", "ID Number", CB4, value => CB4 = value);
        AddRuleCheckbox(body, 11, "cb5", "Gender", CB5, value => CB5 = value);
        body.CloseElement();
        body.CloseElement();

        body.OpenElement(12, "div");
        body.AddAttribute(13, "class", "col-6");
        body.OpenElement(14, "fieldset");
        body.AddAttribute(15, "class", FieldsetClass);
        body.AddMarkupContent(16, Legend("Dates"));
        AddRuleCheckbox(body, 17, "cb6", "Monitoring Year", CB6, value => CB6 = value);
        body.OpenElement(18, "div");
        body.AddAttribute(19, "class", "ms-4");
        body.AddContent(20, "Checks are performed against the Monitoring Year:");
        AddRuleCheckbox(body, 21, "cb7", "Beginning/Ending Monitoring Dates", CB7, value => CB7 = value, CB6NotChecked);
        AddRuleCheckbox(body, 22, "cb8", "Birth Dates", CB8, value => CB8 = value, CB6NotChecked);
        body.OpenElement(23, "div");
        body.AddAttribute(24, "class", "ms-4");
        AddRuleCheckbox(body, 25, "cb9", "Age", CB9, value => CB9 = value, CB8NotChecked);
        body.CloseElement();
        body.CloseElement();
        body.CloseElement();
        body.CloseElement();

        body.CloseElement();

        body.OpenElement(26, "div");
        body.AddAttribute(27, "class", "row");

        body.OpenElement(28, "div");
        body.AddAttribute(29, "class", "col-6");
        body.OpenElement(30, "fieldset");
        body.AddAttribute(31, "class", FieldsetClass);
        body.AddMarkupContent(32, Legend("Agency Codes"));
        AddRuleCheckbox(body, 33, "cb10", "ID Type", CB10, value => CB10 = value);
        AddRuleCheckbox(body, 34, "cb11", "Organization Code", CB11, value => CB11 = value);
        AddRuleCheckbox(body, 35, "cb12", "Facility Code", CB12, value => CB12 = value);
        AddRuleCheckbox(body, 36, "cb13", "Facility Type Code", CB13, value => CB13 = value);
        AddRuleCheckbox(body, 37, "cb14", "Phase of Operation", CB14, value => CB14 = value);
        AddRuleCheckbox(body, 38, "cb15", "Occupation Code", CB15, value => CB15 = value);
        AddRuleCheckbox(body, 39, "cb16", "Monitor Status", CB16, value => CB16 = value);
        AddRuleCheckbox(body, 40, "cb17", "Exposure Type", CB17, value => CB17 = value);
        AddRuleCheckbox(body, 41, "cb18", "Measurement Codes", CB18, value => CB18 = value);
        AddRuleCheckbox(body, 42, "cb19", "Radionuclide Codes", CB19, value => CB19 = value);
        body.CloseElement();
        body.CloseElement();

        body.OpenElement(43, "div");
        body.AddAttribute(44, "class", "col-6");

        body.OpenElement(45, "div");
        body.AddAttribute(46, "class", "row mb-3");
        body.OpenElement(47, "div");
        body.AddAttribute(48, "class", "col");
        body.OpenElement(49, "fieldset");
        body.AddAttribute(50, "class", FieldsetClass);
        body.AddMarkupContent(51, Legend("Dose Limits"));
        AddRuleCheckbox(body, 52, "cb20", "Total Effective Dose (TED)", CB20, value => CB20 = value);
        // The less-than sign is written as an entity because the label is rendered as markup.
        AddRuleCheckbox(body, 53, "cb21", "CED &lt;= TED", CB21, value => CB21 = value);
        AddRuleCheckbox(body, 54, "cb22", "TED =  total ED + total CED", CB22, value => CB22 = value);
        AddRuleCheckbox(body, 55, "cb23", "ED Neutrons only &lt;= TED and ED Total", CB23, value => CB23 = value);
        AddRuleCheckbox(body, 56, "cb24", "ED Total &lt;= TED", CB24, value => CB24 = value);
        AddRuleCheckbox(body, 57, "cb25", "TOD = ED Total + max(CEqD)", CB25, value => CB25 = value);
        AddRuleCheckbox(body, 58, "cb26", "Other Maximum Dose Limits", CB26, value => CB26 = value);
        body.CloseElement();
        body.CloseElement();
        body.CloseElement();

        body.OpenElement(59, "div");
        body.AddAttribute(60, "class", "row");
        body.OpenElement(61, "div");
        body.AddAttribute(62, "class", "col");
        body.OpenElement(63, "fieldset");
        body.AddAttribute(64, "class", FieldsetClass);
        body.AddMarkupContent(65, Legend("Miscellaneous"));
        AddRuleCheckbox(body, 66, "cb27", "Comment fields", CB27, value => CB27 = value);
        AddRuleCheckbox(body, 67, "cb28", "Comment Lines", CB28, value => CB28 = value);
        AddRuleCheckbox(body, 68, "cb29", "Blank Record", CB29, value => CB29 = value);
        body.CloseElement();
        body.CloseElement();
        body.CloseElement();

        body.CloseElement();

        body.CloseElement();
    }

    // Legend markup for a rule group fieldset
    private static string Legend(string text)
    {
        return "<legend class=\"w-auto px-2\">" + text + "</legend>";
    }

    // Renders one rule checkbox with its label, bound two-way to a CB property
    // disabled is only rendered for the checkboxes that depend on another rule
    private void AddRuleCheckbox(RenderTreeBuilder builder, int sequence, string id, string label,
        bool value, Action<bool> setValue, bool? disabled = null)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "form-check");
        builder.OpenElement(2, "input");
        builder.AddAttribute(3, "class", "form-check-input");
        builder.AddAttribute(4, "type", "checkbox");
        builder.AddAttribute(5, "id", id);
        // The disabled attribute is emitted only when a value is passed. The independent rules
        // never get the attribute at all.
        if (disabled.HasValue)
            builder.AddAttribute(6, "disabled", disabled.Value);
        builder.AddAttribute(7, "checked", BindConverter.FormatValue(value));
        // CreateBinder together with SetUpdatesAttributeName("checked") lets Blazor treat the
        // change event as updating "checked", so the rendered state and the CB property stay in
        // step.
        builder.AddAttribute(8, "onchange", EventCallback.Factory.CreateBinder(this, setValue, value));
        builder.SetUpdatesAttributeName("checked");
        builder.CloseElement();
        // The label is inserted as raw markup, which is why the dose-limit labels pass "&lt;"
        // already escaped.
        builder.AddMarkupContent(9, "<label class=\"form-check-label\" for=\"" + id + "\">" + label + "</label>");
        builder.CloseElement();
        builder.CloseRegion();
    }

    // Save validation results to file
    // Async method that:
    // 1. Checks if validation has been run
    // 2. Opens folder picker for user to select save location
    // 3. Writes results to the .err file and the distribution report
    // 4. Appends the save location to currentRes
    // Reference: https://learn.microsoft.com/en-us/aspnet/core/blazor/components/event-handling
    private async System.Threading.Tasks.Task SaveResults()
    {
        // Guard clause - only proceed if validation has been run
        if (!validationRun) return;

        FolderPicker fPick = new FolderPicker();
        // Wait for user to select a save directory
        string? localSaveDirectory = await fPick.PickFolder();

        // Guard clause - only proceed if user selected a directory
        if (string.IsNullOrEmpty(localSaveDirectory)) return;

        // Store the save directory for future use
        saveDirectory = localSaveDirectory + Path.DirectorySeparatorChar;

        // Extract base file name without extension
        string prefix = fileName.Substring(fileName.LastIndexOf(Path.DirectorySeparatorChar));
        int extensionStart = prefix.LastIndexOf(".");
        // The check is > 0 rather than >= 0, so a dot at index 0 is not treated as an extension.
        // For a prefix like "\data.txt", the dot is at 5 and the prefix becomes "\data".
        if (extensionStart > 0)
            prefix = prefix.Substring(0, extensionStart);

        // Define output file paths
        string errFileName = saveDirectory + prefix + ".err";

        try
        {
            // Write results and statistics to .err file
            using (StreamWriter wr = new StreamWriter(errFileName))
            {
                wr.Write(currentRes);
                wr.WriteLine();
                // Also write the distribution report
                distSet.printOut(fileName, saveDirectory, prefix);
            }
        }
        catch (Exception e)
        {
            currentRes += "Error while saving the results: " + e.ToString() + "\n";
            return;
        }
        // This line is appended only when the writes above completed.
        currentRes += "Results Saved To: " + saveDirectory + "\n";
    }

    // Lookup configurations, open a data file, and validate it
    // This is the main validation workflow:
    //   1. Load configurations
    //   2. Open file picker for user to select file
    //   3. Read file line by line
    //   4. Validate each record against rules
    //   5. Accumulate statistics
    //   6. Display results to user
    private async System.Threading.Tasks.Task ProcessDataFile()
    {
        AppConfig appConfig = new AppConfig();

        // Load configurations
        if (!appConfig.appConfigured)
            appConfig.loadConfigurations();
        appConfig.appConfigured = true;

        // Initialize validation and parsing services
        Rules rules = Rules.Instance; // singleton pattern, ensures only one set of rules is loaded
        DataParsingAndValidation dpv = new DataParsingAndValidation(rules, appConfig);

        Libraries.FilePicker fileCall = new Libraries.FilePicker();
        // Wait for user to select a data file
        filePath = await fileCall.PickFile();

        // Guard clause - return if user cancelled file picker
        if (String.IsNullOrEmpty(filePath)) return;

        // Store selected file path
        fileName = filePath;

        // Mark validation as run (enables Save Results button)
        validationRun = true;

        // Initialize results output with header
        currentRes = HEADER_LINE + "\n\n";

        try
        {
            // Initialize statistics and distribution tracking objects
            distSet = new REMSView.Libraries.Distributions(appConfig);
            ResultType accumResults = new ResultType();
            ResultType singleResults;
            int totalRecords = 0, numberWithError = 0, numberWithWarn = 0, numberWithBoth = 0, numberPassed = 0;

            // Open the test data file for reading
            using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                using (StreamReader testDataFile = new StreamReader(fs))
                {
                    // Read first line from file
                    string? inputData = testDataFile.ReadLine();
                    // Loop through each record until end-of-file
                    while (inputData != null)
                    {
                        // Validate current record against selected rules
                        singleResults = dpv.ParseNValidate(inputData);
                        
                        // Accumulate results for entire file statistics
                        accumResults.update(singleResults);
                        // Update distribution statistics
                        distSet.update(singleResults);
                        
                        // Report any errors or warnings found in this record
                        if (!Libraries.Utils.strEmpty(singleResults.getMessage().ToString()))
                        {
                            currentRes += inputData + "\n";
                            currentRes += "Record # " + singleResults.getLineNumber().ToString() + "\n";
                            currentRes += singleResults.getMessage() + "\n";
                        }

                        // Count for summary statistics
                        totalRecords++;
                        // The four counters are mutually exclusive, so both, errors-only,
                        // warnings-only and passed always add up to totalRecords. For example, 10
                        // records with 2 both, 3 errors-only and 1 warnings-only leave 4 passed.
                        if (singleResults.getNumberErrors() > 0)
                        {
                            if (singleResults.getNumberWarnings() > 0)
                                numberWithBoth++;
                            else
                                numberWithError++;
                        }
                        else if (singleResults.getNumberWarnings() > 0)
                            numberWithWarn++;
                        else
                            numberPassed++;

                        inputData = testDataFile.ReadLine();
                    } // while EOF

                    // The footer block is added only after the whole file has been read without an
                    // exception.
                    currentRes += "\n";
                    currentRes += "============================================================";
                    currentRes += "============================================================";
                    currentRes += "============================================================" + "\n" + "\n";

                    currentRes += "REMSView evaluated data file: " + fileName + "\n\n";
                    currentRes += rules.rulesNotification();
                    currentRes += "Data validation summary:\n";
                    currentRes += "--------------------------------------------------------\n";
                    // The error and warning totals are printed only when they are nonzero, so a
                    // clean file shows an empty block between the two rules.
                    if (accumResults.getNumberErrors() > 0)
                        currentRes += "Total  Errors     " + Utils.rightJust(accumResults.getNumberErrors()) + "\n";
                    if (accumResults.getNumberWarnings() > 0)
                        currentRes += "Total  Warnings   " + Utils.rightJust(accumResults.getNumberWarnings()) + "\n";
                    currentRes += "--------------------------------------------------------\n";

                    currentRes += "\n";
                    currentRes += "Totals for entire file \n";
                    currentRes += "          TED                     " + Utils.rightJust(accumResults.getTed()) + "\n";
                    currentRes += "          TOD                     " + Utils.rightJust(accumResults.getTod()) + "\n";
                    currentRes += "          ED Total                " + Utils.rightJust(accumResults.getEdTotal()) + "\n";
                    currentRes += "          ED Neutron              " + Utils.rightJust(accumResults.getEdNeutron()) + "\n";
                    currentRes += "          CED Total               " + Utils.rightJust(accumResults.getCed()) + "\n";
                    currentRes += "          CEqD Total (all organs) " + Utils.rightJust(accumResults.getCeqdTotal()) + "\n";
                    currentRes += "\n";

                    // The note depends only on the per-record counters. Any record with an error
                    // or a warning triggers it.
                    if (numberWithError > 0 || numberWithWarn > 0 || numberWithBoth > 0)
                    {
                        currentRes += RESULTS_IN_QUESTION;
                        currentRes += "\n";
                        currentRes += "\n";
                    }

                    currentRes += "\n";
                    // This count comes from the distribution set filled in the loop, not from
                    // accumResults.
                    currentRes += "Number Records with Measurable TED      " + Utils.rightJust(distSet.getFileDist().getNMeasTed()) + "\n";
                    currentRes += "--------------------------------------------------------\n";
                    currentRes += "Number Records with Errors and Warnings " + Utils.rightJust(numberWithBoth) + "\n";
                    currentRes += "Number Records with Errors Only         " + Utils.rightJust(numberWithError) + "\n";
                    currentRes += "Number Records with Warnings Only       " + Utils.rightJust(numberWithWarn) + "\n";
                    currentRes += "Number Records Passed                   " + Utils.rightJust(numberPassed) + "\n";
                    currentRes += "--------------------------------------------------------\n";
                    currentRes += "Total Records in entire file            " + Utils.rightJust(totalRecords) + "\n";
                    currentRes += "--------------------------------------------------------\n";
                    currentRes += "\n";

                    currentRes += "\n" +
                    "Please visit the following web site if you have any questions about REMSView:\n" +
                    "\thttp://www.dose-reporting.example/analysis/rems/\n" +
                    "\n\n";

                    currentRes += "============================================================";
                    currentRes += "============================================================";
                    currentRes += "============================================================" + "\n" + "\n";
                }// using reader
            }

        }// try - while successful
        catch (System.IO.IOException e)
        {
            // Errors are appended to the report rather than thrown. Any lines added before the
            // failure stay in place.
            currentRes += "File error while opening and initializing the data file: " + e.ToString();
        }
        catch (System.Exception e)
        {
            currentRes += "General error while opening and initializing the data file: " + e.ToString();
        }
        currentRes += "\n";
        currentRes += "\n";

    }// ProcessDataFile

    // Method invoked when the "Show Format" button is clicked
    // Opens the Data File Format modal dialog.
    // Reference: https://learn.microsoft.com/en-us/aspnet/core/blazor/components/event-handling
    private void ShowFormat()
    {
        // Lookup configurations
        AppConfig appConfig = new AppConfig();
        if (!appConfig.appConfigured)
            appConfig.loadConfigurations();
        appConfig.appConfigured = true;

        // Locate the HTML file for data file format documentation
        // The file is packaged with the MAUI app and read at runtime using MAUI's FileSystem API
        // Reference: https://learn.microsoft.com/en-us/dotnet/maui/platform-integration/storage/file-system-helpers
        string myFile;
        // The name is a non-empty constant, so this branch always runs.
        if (!String.IsNullOrEmpty(myFile = HELP_FORMAT))
        {
            try
            {
                // FileSystem.OpenAppPackageFileAsync() opens files packaged in the app bundle
                Stream stream = Microsoft.Maui.Storage.FileSystem.OpenAppPackageFileAsync(myFile).Result;
                using StreamReader reader = new StreamReader(stream);
                // MarkupString renders the file's HTML without encoding, so the file is inserted
                // into the page exactly as packaged.
                formatBody = (MarkupString)reader.ReadToEnd(); // set page to local html file
            }
            catch (IOException)
            {

            }

        }
        // The size and backdrop are set again on every open, before Open is called.
        formatModal.ShowBackdrop = true;
        formatModal.ModalSize = "modal-xl";
        formatModal.Open(); // Open Data File Format modal for user viewing
    }

    // Method invoked when the "Help" button is clicked
    // Opens the REMSView Help modal dialog.
    // See ShowFormat() for details on MAUI file access.
    private void ShowHelp()
    {
        // Lookup configurations
        AppConfig appConfig = new AppConfig();
        if (!appConfig.appConfigured)
            appConfig.loadConfigurations();
        appConfig.appConfigured = true;

        // Locate the HTML file for the help documentation packaged with the MAUI app
        string myFile;
        if (!String.IsNullOrEmpty(myFile = HELP_GENERAL))
        {
            try
            {
                // This works the same as in ShowFormat. It blocks until the packaged help file is
                // opened.
                Stream stream = Microsoft.Maui.Storage.FileSystem.OpenAppPackageFileAsync(myFile).Result;
                using StreamReader reader = new StreamReader(stream);
                helpBody = (MarkupString)reader.ReadToEnd(); // set page to local html file
            }
            catch (IOException)
            {

            }
        }
        helpModal.ShowBackdrop = true;
        helpModal.ModalSize = "modal-xl";
        helpModal.Open(); // Open Help modal for user viewing
    }

    // Method invoked when the rules help icon is clicked
    // Opens the REMSView Rules Help modal dialog.
    // See ShowFormat() for details on MAUI file access.
    private void ShowRulesHelp()
    {
        // Lookup configurations
        AppConfig appConfig = new AppConfig();
        if (!appConfig.appConfigured)
            appConfig.loadConfigurations();
        appConfig.appConfigured = true;

        // Name of HTML file containing help documentation for validation rules
        string myFile;
        if (!String.IsNullOrEmpty(myFile = HELP_RULES))
        {
            try
            {
                // This works the same as in ShowFormat. It blocks until the packaged rules help
                // file is opened.
                Stream stream = Microsoft.Maui.Storage.FileSystem.OpenAppPackageFileAsync(myFile).Result;
                using StreamReader reader = new StreamReader(stream);
                rulesHelpBody = (MarkupString)reader.ReadToEnd(); // set page to local html file
            }
            catch (IOException)
            {

            }
        }
        // The backdrop is off because this modal opens from the help icon inside the rules modal,
        // which already shows a backdrop.
        rulesHelpModal.ShowBackdrop = false;
        rulesHelpModal.ModalSize = "modal-xl";
        rulesHelpModal.Open(); // Open Rules Help modal for user viewing
    }

    // Method invoked when the "Select Rules" button is clicked
    //   1. Reads the current values from the Rules singleton
    //   2. Copies those values into the component's CB1-CB29 properties
    //   3. The checkboxes reflect the new CB1-CB29 values on the next render
    //   4. User can then modify checkboxes (which update CB1-CB29 through two-way binding)
    //   5. User clicks "Save Selection" to call SaveRules() which syncs CB1-CB29 back to Rules singleton
    // Reference: https://learn.microsoft.com/en-us/aspnet/core/blazor/components/data-binding
    private void LoadRules()
    {
        // Lookup configurations
        AppConfig appConfig = new AppConfig();
        if (!appConfig.appConfigured)
            appConfig.loadConfigurations();
        appConfig.appConfigured = true;

        Rules rules = Rules.Instance;
        // Copy all validation rule settings from Rules singleton into component properties
        CB1 = rules.firstLastBox;
        CB2 = rules.nameFormatBox;
        CB3 = rules.testTrainBox;
        CB4 = rules.idnumberBox;
        CB5 = rules.genderBox;
        // Assigning CB6 runs CB6Changed, which overwrites CB7, CB8 and CB9 with CB6's value.
        // Assigning CB8 runs CB8Changed, which overwrites CB9. These lines must stay in this
        // order, CB6 then CB7, CB8, CB9, so the stored rule values are applied last and win.
        CB6 = rules.monitorYearBox;
        CB7 = rules.monitoringRangeBox;
        CB8 = rules.birthDateBox;
        CB9 = rules.ageBox;
        // Track not-checked states for UI
        // The checkboxes nested under CB6 (and CB9 under CB8) are disabled while those are unchecked
        CB6NotChecked = !CB6;
        // These two flags drive the disabled attribute of the nested checkboxes. They are set
        // again here because the CB setters run the change handlers, which update them too.
        CB8NotChecked = !CB8;

        CB10 = rules.idtypeBox;
        CB11 = rules.organizationCodeBox;
        CB12 = rules.facilityCodeBox;
        CB13 = rules.facilityTypeCodeBox;
        CB14 = rules.operationPhaseBox;
        CB15 = rules.occupationCodeBox;
        CB16 = rules.monitorStatusBox;
        CB17 = rules.exposureTypeBox;
        CB18 = rules.measurementCodeBox;
        CB19 = rules.radionuclideBox;
        CB20 = rules.tedMaxBox;
        CB21 = rules.cedBox;
        CB22 = rules.ddeCedSumBox;
        CB23 = rules.edNeutronBox;
        CB24 = rules.edTotalBox;
        CB25 = rules.todBox;
        CB26 = rules.maximumDoseBox;
        CB27 = rules.commentFieldBox;
        CB28 = rules.commentLineBox;
        CB29 = rules.blankRecordBox;

        rulesModal.ShowBackdrop = true;
        rulesModal.ModalSize = "modal-xl";
        rulesModal.Open(); // show Rules Select Modal and open for user selection

    }// LoadRules

    // Method invoked when the "Save Selection" button is clicked in the Rules Select modal
    // Saves the user's rule checkbox selections back to the Rules singleton
    // and closes the dialog.
    // Reference: https://learn.microsoft.com/en-us/aspnet/core/blazor/components/event-handling
    private void SaveRules()
    {
        Rules rules = Rules.Instance;
        // Write all validation rule settings from component properties back to Rules singleton
        // These will be applied when ProcessDataFile() validates data
        rules.firstLastBox = CB1;
        rules.nameFormatBox = CB2;
        rules.testTrainBox = CB3;
        rules.idnumberBox = CB4;
        rules.genderBox = CB5;
        rules.monitorYearBox = CB6;
        rules.monitoringRangeBox = CB7;
        rules.birthDateBox = CB8;
        rules.ageBox = CB9;

        rules.idtypeBox = CB10;
        rules.organizationCodeBox = CB11;
        rules.facilityCodeBox = CB12;
        rules.facilityTypeCodeBox = CB13;
        rules.operationPhaseBox = CB14;
        rules.occupationCodeBox = CB15;
        rules.monitorStatusBox = CB16;
        rules.exposureTypeBox = CB17;
        rules.measurementCodeBox = CB18;
        rules.radionuclideBox = CB19;
        rules.tedMaxBox = CB20;
        rules.cedBox = CB21;
        rules.ddeCedSumBox = CB22;
        rules.edNeutronBox = CB23;
        rules.edTotalBox = CB24;
        rules.todBox = CB25;
        rules.maximumDoseBox = CB26;
        rules.commentFieldBox = CB27;
        rules.commentLineBox = CB28;
        rules.blankRecordBox = CB29;

        // Cancel closes the dialog without this copy. The CB values stay in the component, but
        // LoadRules reloads them from Rules the next time the dialog opens.
        rulesModal.Close(); // close Rules Select Modal
    }// SaveRules

    // Method invoked when the "Set Defaults" button is clicked
    // Resets all validation rule checkboxes to their default checked state.
    private void ResetRules()
    {
        CB1 = true;
        CB2 = true;
        CB3 = true;
        CB4 = true;
        CB5 = true;
        // This runs CB6Changed, which also sets CB7 to CB9 to true and clears both disabled flags.
        // The explicit assignments that follow repeat those values.
        CB6 = true;
        CB7 = true;
        CB8 = true;
        CB9 = true;

        CB10 = true;
        CB11 = true;
        CB12 = true;
        CB13 = true;
        CB14 = true;
        CB15 = true;
        CB16 = true;
        CB17 = true;
        CB18 = true;
        CB19 = true;
        CB20 = true;
        CB21 = true;
        CB22 = true;
        CB23 = true;
        CB24 = true;
        CB25 = true;
        CB26 = true;

        CB27 = true;
        CB28 = true;
        CB29 = true;
    }// Reset all rules to default checked.

    // Handle CB6 (Monitoring Year) checkbox change
    // When CB6 is checked, be sure coupled fields are checked as well
    // Disable coupled field checkboxes when CB6 is unchecked
    private void CB6Changed()
    {
        // Setting CB8 here runs CB8Changed through the CB8 setter, which already copies CB8 into
        // CB9. The CB9 line below then sets it to the same value. The two flags are recomputed
        // last so they match the final CB6 and CB8.
        CB7 = CB6;
        CB8 = CB6;
        CB9 = CB6;
        CB6NotChecked = !CB6;
        CB8NotChecked = !CB8;
    }

    // Handle CB8 (Birth Dates) checkbox change
    // Enable/disable dependent age checkbox based on birth date checkbox state
    private void CB8Changed()
    {
        // Birth Dates controls Age. CB9 follows CB8 and is disabled while CB8 is unchecked.
        CB9 = CB8;
        CB8NotChecked = !CB8;
    }
}
