/*
 * Holds the detection thresholds and output switches, parsed from command-line arguments that
 * follow the positional paths. FromArgs reads flag/value pairs left to right.
 * CopyWithDebugImagePath duplicates every setting and replaces only the debug image path, which
 * leaves the caller's instance unchanged.
 */
namespace TableDetector;

internal sealed class DetectorOptions
{
    public double AlignTolerance { get; set; } = 6;
    public int MinRows { get; set; } = 3;
    public int MinColumns { get; set; } = 3;
    public int MinBoxSize { get; set; } = 6;
    public string? DebugImagePath { get; set; }
    public bool GenerateTestImage { get; set; }

    /// <summary>
    /// Each property is copied by hand, so a new property must also be added here or it reverts to
    /// its default in the copy.
    /// </summary>
    public DetectorOptions CopyWithDebugImagePath(string debugImagePath)
    {
        return new DetectorOptions
        {
            AlignTolerance = AlignTolerance,
            MinRows = MinRows,
            MinColumns = MinColumns,
            MinBoxSize = MinBoxSize,
            DebugImagePath = debugImagePath,
            GenerateTestImage = GenerateTestImage
        };
    }

    public static DetectorOptions FromArgs(string[] args)
    {
        var options = new DetectorOptions();
        for (var index = 0; index < args.Length; index++)
        {
            // The test flag is the only option that takes no value.
            if (args[index] is "-test" or "--test")
            {
                options.GenerateTestImage = true;
                continue;
            }

            // This check runs before the option name is matched, so an unknown option in last
            // position is reported as missing a value.
            if (index + 1 >= args.Length)
            {
                throw new ArgumentException("Missing value for option '" + args[index] + "'.");
            }

            var option = args[index];
            // The next argument is always taken as the value, even if it begins with "-". For
            // example, "--min-rows --test" fails in int.Parse instead of setting the test flag.
            var value = args[++index];
            switch (option)
            {
                case "--align-tolerance":
                    // double.Parse uses the current culture, so the expected decimal separator
                    // follows the system locale.
                    options.AlignTolerance = double.Parse(value);
                    break;
                case "--min-rows":
                    options.MinRows = int.Parse(value);
                    break;
                case "--min-columns":
                    options.MinColumns = int.Parse(value);
                    break;
                case "--min-box-size":
                    options.MinBoxSize = int.Parse(value);
                    break;
                case "--debug-image":
                    options.DebugImagePath = value;
                    break;
                default:
                    throw new ArgumentException("Unknown option '" + option + "'.");
            }
        }

        return options;
    }
}
