/*
 * Runs small text scripts that change the player's stats over time, and stores the running scripts
 * in the save. A script is a variables block in braces followed by commands separated by
 * semicolons. CompileScript turns the text into a Script, and ExecuteScript adds it to the running
 * list. Each frame, Update advances every script. A script starts its commands in order until it
 * reaches a Wait. Each started command calls, by reflection and every frame, the public method
 * with the same name and parameter count until its time runs out. Running scripts are written as
 * JSON on save and restored once the item database is ready.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using WorldMachineReflectionUtility;

public class ScriptExecutor : MonoBehaviour
{
    /// <summary>
    /// Save key under which this component's serialized fields are stored as JSON.
    /// </summary>
    private static readonly string scriptExecutorKey = "script_executor_data";

    /// <summary>
    /// Text assets that an "include:name" script is resolved against, matched by asset name.
    /// </summary>
    [SerializeField] private List<TextAsset> scriptSources = new List<TextAsset>();
    /// <summary>
    /// A single DamageInfo is reused by every ApplyDamage call; its amount and type are overwritten
    /// each time.
    /// </summary>
    private DamageInfo damage = new DamageInfo(0f, null, DamageInfo.DamageType.Unknown);

    /// <summary>
    /// Scripts currently running; the list is serialized, so it is written into the save JSON.
    /// </summary>
    [SerializeField] private List<Script> scripts = new List<Script>();

    private void Start()
    {
        EventManager.Instance.OnLevelReloadEnd += Reload;

        Reload();
    }

    private void Reload() => StartCoroutine(DoReload());

    /// <summary>
    /// Load runs only after ItemDatabase reports Ready, checked once at the end of each frame; this
    /// happens at start and after every level reload.
    /// </summary>
    private IEnumerator DoReload()
    {
        yield return WaitForDatabaseIsReady();

        Load();
    }

    protected IEnumerator WaitForDatabaseIsReady()
    {
        var wait = new WaitForEndOfFrame();

        while (!ItemDatabase.Instance.Ready)
        {
            yield return wait;
        }
    }

    private void OnEnable()
    {
        EventManager.Instance.OnSaveGame += Save;
    }

    private void OnDisable()
    {
        EventManager.Instance.OnSaveGame -= Save;
    }

    /// <summary>
    /// When a save exists, the JSON overwrites this component's serialized fields, which restores
    /// the running scripts with their positions, delays and commands. Without a save, the running
    /// scripts are cleared so that none carry over into the reloaded level.
    /// </summary>
    private void Load()
    {
        if(PlayerSaveManager.HasKey(scriptExecutorKey))
        {
            JsonUtility.FromJsonOverwrite(PlayerSaveManager.LoadSave<string>(scriptExecutorKey), this);
        }
        else
        {
            scripts.Clear();
        }
    }

    private void Save()
    {
        // The second argument enables pretty-printed, indented JSON.
        var jsonText = JsonUtility.ToJson(this, true);

        PlayerSaveManager.AddSave(scriptExecutorKey, jsonText);
    }

    /// <summary>
    /// A script that fails to compile has already been logged by CompileScript and is not added.
    /// </summary>
    public void ExecuteScript(string script)
    {
        var compiledScript = CompileScript(script);
        if(compiledScript != null) scripts.Add(compiledScript);
    }

    /// <summary>
    /// Example: "{ hp = 10 : float; } Heal(hp):2; Wait():1; Irradiate(3):1;" yields the variable hp
    /// = "10" and three commands. The text after the first '}' is split on ';'. The empty piece
    /// after the final ';' is skipped. A piece made only of whitespace is not skipped; it becomes a
    /// command with no name. An "include:" script is replaced entirely by the named asset's text,
    /// and everything after the prefix, trimmed, is taken as the asset name.
    /// </summary>
    public Script CompileScript(string script)
    {
        const string includePrefix = "include:";
        if(script.StartsWith(includePrefix))
        {
            var scriptName = script.Substring(includePrefix.Length).Trim();
            var scriptToInclude = scriptSources.Find(x => x.name == scriptName);
            if(scriptToInclude == null)
            {
                Debug.LogError("Not found include called: " + scriptName);
                return null;
            }
            else
            {
                script = scriptToInclude.text;
            }
        }
        var parsedScript = new Script();
        parsedScript.variables = VariableData.Parse(script);

        // VariableData.Parse also stops at the first '}', so both agree on where the variables
        // block ends. A script with no '}' fails here, even though Parse has already logged its
        // own error.
        var variableEndPosition = script.IndexOf('}');
        if(variableEndPosition == -1)
        {
            Debug.LogError("Variables part of the script is not correct");
            return null;
        }

        var commands = script.Substring(variableEndPosition + 1);
        var commandLines = commands.Split(';');

        for(int commandLineIndex = 0; commandLineIndex < commandLines.Length; commandLineIndex++)
        {
            if(string.IsNullOrEmpty(commandLines[commandLineIndex]))
            {
                continue;
            }
            var command = Command.Parse(commandLines[commandLineIndex]);
            parsedScript.commands.Add(command);
        }
        return parsedScript;
    }

    /// <summary>
    /// Every stat method below spreads value over updateTime seconds by applying value / updateTime
    /// * deltaTime per call. Called once per frame for updateTime seconds, it adds up to value.
    /// Example: value "10" and updateTime "2" at 50 fps give 0.1 per frame over 100 frames, 10 in
    /// total. Invariant-culture parsing accepts "2.5" in any locale. An updateTime of "0" makes the
    /// float division infinite.
    /// </summary>
    public void AddCalories(string value, string updateTime)
    {
        var fValue = float.Parse(value, CultureInfo.InvariantCulture);
        var fUpdateTime = float.Parse(updateTime, CultureInfo.InvariantCulture);
        Player.Instance.HungryHandler.HungryLevel.Eat(fValue / fUpdateTime * Time.deltaTime);
    }

    public void ConsumeCalories(string value, string updateTime)
    {
        var fValue = float.Parse(value, CultureInfo.InvariantCulture);
        var fUpdateTime = float.Parse(updateTime, CultureInfo.InvariantCulture);
        Player.Instance.HungryHandler.HungryLevel.Burn(fValue / fUpdateTime * Time.deltaTime);
    }

    public void Gidrate(string value, string updateTime)
    {
        var fValue = float.Parse(value, CultureInfo.InvariantCulture);
        var fUpdateTime = float.Parse(updateTime, CultureInfo.InvariantCulture);
        Player.Instance.HungryHandler.ThirstyLevel.Eat(fValue / fUpdateTime * Time.deltaTime);
    }

    public void Degidrate(string value, string updateTime)
    {
        var fValue = float.Parse(value, CultureInfo.InvariantCulture);
        var fUpdateTime = float.Parse(updateTime, CultureInfo.InvariantCulture);
        Player.Instance.HungryHandler.ThirstyLevel.Burn(fValue / fUpdateTime * Time.deltaTime);
    }

    public void Heal(string amount, string updateTime)
    {
        var fValue = float.Parse(amount, CultureInfo.InvariantCulture);
        var fUpdateTime = float.Parse(updateTime, CultureInfo.InvariantCulture);
        Player.Instance.DamageHandler.Heal(fValue / fUpdateTime * Time.deltaTime);
    }

    /// <summary>
    /// The damageType text must match a DamageType name exactly, because Enum.Parse without
    /// ignoreCase is case-sensitive and throws on an unknown name. In a script, this is written as,
    /// for example, ApplyDamage(5, Radiation):2.
    /// </summary>
    public void ApplyDamage(string amount, string damageType, string updateTime)
    {
        var fValue = float.Parse(amount, CultureInfo.InvariantCulture);
        var fUpdateTime = float.Parse(updateTime, CultureInfo.InvariantCulture);
        var type = (DamageInfo.DamageType)Enum.Parse(typeof(DamageInfo.DamageType), damageType);
        damage.Damage = fValue / fUpdateTime * Time.deltaTime;
        damage.Type = type;
        Player.Instance.DamageHandler.Damage(damage);
    }

    public void Irradiate(string amount, string updateTime)
    {
        var fValue = float.Parse(amount, CultureInfo.InvariantCulture);
        var fUpdateTime = float.Parse(updateTime, CultureInfo.InvariantCulture);
        Player.Instance.RadiationHandler.Irradiate(fValue / fUpdateTime * Time.deltaTime);
    }

    public void Deradiate(string amount, string updateTime)
    {
        var fValue = float.Parse(amount, CultureInfo.InvariantCulture);
        var fUpdateTime = float.Parse(updateTime, CultureInfo.InvariantCulture);
        Player.Instance.RadiationHandler.Deradiate(fValue / fUpdateTime * Time.deltaTime);
    }

    public void Detoxicate(string amount, string updateTime)
    {
        var fValue = float.Parse(amount, CultureInfo.InvariantCulture);
        var fUpdateTime = float.Parse(updateTime, CultureInfo.InvariantCulture);
        Player.Instance.ToxicityHandler.Detoxicate(fValue / fUpdateTime * Time.deltaTime);
    }

    public void Toxicate(string amount, string updateTime)
    {
        var fValue = float.Parse(amount, CultureInfo.InvariantCulture);
        var fUpdateTime = float.Parse(updateTime, CultureInfo.InvariantCulture);
        Player.Instance.ToxicityHandler.AddToxicity(fValue / fUpdateTime * Time.deltaTime);
    }

    public void AddBleeding(string amount, string updateTime)
    {
        var fValue = float.Parse(amount, CultureInfo.InvariantCulture);
        var fUpdateTime = float.Parse(updateTime, CultureInfo.InvariantCulture);
        Player.Instance.BleedingHandler.AddBleeding(fValue / fUpdateTime * Time.deltaTime);
    }

    public void RemoveBleeding(string amount, string updateTime)
    {
        var fValue = float.Parse(amount, CultureInfo.InvariantCulture);
        var fUpdateTime = float.Parse(updateTime, CultureInfo.InvariantCulture);
        Player.Instance.BleedingHandler.RemoveBleeding(fValue / fUpdateTime * Time.deltaTime);
    }

    private void Update()
    {
        for(int scriptIndex = 0; scriptIndex < scripts.Count; scriptIndex++)
        {
            scripts[scriptIndex].Advance(this);
        }
        // A script is removed only when it has no running commands and no pending Wait delay.
        scripts.RemoveAll(x => x.ScriptIsFinished && x.delay <= 0f);
    }

    /// <summary>
    /// Execution state of one script. delay is the time left on the current Wait. currentPosition
    /// is the index of the next command to start. executingCommands holds the started commands
    /// whose time has not yet run out. All of these fields are serialized into saves.
    /// </summary>
    [Serializable]
    public class Script
    {
        public float delay;
        public List<Command> executingCommands = new List<Command>();
        public int currentPosition;
        public List<Command> commands = new List<Command>();

        public List<VariableData> variables;

        public bool ScriptIsFinished => executingCommands.Count == 0 && currentPosition >= commands.Count;

        /// <summary>
        /// Commands keep executing while a Wait delay counts down; only the starting of new
        /// commands pauses. Reaching a Wait returns at once, so on that frame no running command
        /// executes. A delay that ends slightly negative still counts as elapsed on the next frame.
        /// </summary>
        public void Advance(ScriptExecutor executor)
        {
            if(delay > 0f)
            {
                delay -= Time.deltaTime;
            }
            else
            {
                while(currentPosition < commands.Count)
                {
                    var command = commands[currentPosition];
                    // Variables must be substituted before Reset, because Reset parses time as a
                    // number and would fail on a variable name.
                    command.SetVariablesAndTime(variables);
                    command.Reset();
                    if(command.commandName == "Wait")
                    {
                        delay = command.timeToFinish;
                        currentPosition++;
                        return;
                    }
                    executingCommands.Add(command);
                    currentPosition++;
                }
            }

            // A command whose time is missing or zero is removed here before it ever executes,
            // because IsFinished is already true after Reset.
            executingCommands.RemoveAll(x => x.IsFinished);

            for(int currentCommand = 0; currentCommand < executingCommands.Count; currentCommand++)
            {
                var command = executingCommands[currentCommand];

                command.Execute(executor);
            }
        }
    }

    /// <summary>
    /// One "name = value : type;" entry from a script's variables block. All three parts are kept
    /// as strings.
    /// </summary>
    [Serializable]
    public class VariableData
    {
        public static readonly List<char> charactersToSkip = new List<char> { ' ', '\n', '\r', '\t' };
        public string name;
        public string value;
        public string type;

        /// <summary>
        /// Whitespace is skipped everywhere, so names and values cannot contain spaces, and
        /// everything before the first '{' is ignored. Example: "{ a = 5 : float; b = 2 : ; }"
        /// yields a = 5 with type float, and b = 2 also with type float, because an empty type
        /// keeps the previous variable's currentType. If no '}' is reached, the variables gathered
        /// so far are returned after logging an error.
        /// </summary>
        public static List<VariableData> Parse(string script)
        {
            var parsingStage = Stage.Start;

            var builder = new StringBuilder();
            var variables = new List<VariableData>();
            string currentName = null, currentValue = null, currentType = null;
            for(int charIndex = 0; charIndex < script.Length; charIndex++)
            {
                char letter = script[charIndex];
                if(charactersToSkip.Contains(letter))
                {
                    continue;
                }

                if(parsingStage == Stage.Start)
                {
                    if(letter == '{')
                    {
                        parsingStage = Stage.VariableNameOrEnd;
                    }
                    continue;
                }
                else if(parsingStage == Stage.VariableNameOrEnd)
                {
                    if(letter == '}')
                    {
                        return variables;
                    }
                    else if(letter == '=')
                    {
                        currentName = builder.ToString();
                        builder = new StringBuilder();
                        parsingStage = Stage.VariableValue;
                    }
                    else
                    {
                        builder.Append(letter);
                        continue;
                    }
                }
                else if(parsingStage == Stage.VariableValue)
                {
                    if(letter == ':')
                    {
                        currentValue = builder.ToString();
                        builder = new StringBuilder();
                        parsingStage = Stage.Type;
                    }
                    else
                    {
                        builder.Append(letter);
                    }
                }
                else if(parsingStage == Stage.Type)
                {
                    if(letter == ';')
                    {
                        if(builder.Length != 0)
                        {
                            currentType = builder.ToString();
                            builder = new StringBuilder();
                        }

                        variables.Add(new VariableData
                        {
                            name = currentName,
                            value = currentValue,
                            type = currentType
                        });
                        parsingStage = Stage.VariableNameOrEnd;
                    }
                    else
                    {
                        builder.Append(letter);
                    }
                }
            }

            Debug.LogError("No closing bracket in variables block");
            return variables;
        }

        private enum Stage
        {
            Start,
            VariableNameOrEnd,
            VariableValue,
            Type
        }
    }

    /// <summary>
    /// One parsed call of the form Name(p1, p2):time. parameters holds the argument texts with the
    /// time appended last, so the time becomes the target method's final argument, such as
    /// updateTime.
    /// </summary>
    [Serializable]
    public class Command
    {
        public static readonly List<char> charactersToSkip = new List<char> { ' ', '\n', '\r', '\t' };
        public string[] parameters;
        public string commandName;
        public string time;
        public float timeToFinish;

        public void Reset()
        {
            timeToFinish = string.IsNullOrEmpty(time) 
                ? 0f
                : float.Parse(time, CultureInfo.InvariantCulture);
        }

        public bool IsFinished => timeToFinish <= 0f;

        /// <summary>
        /// Parameters and time that match a variable name are replaced in place by that variable's
        /// value. After the first call they hold values, and later calls look them up again by
        /// those values.
        /// </summary>
        public void SetVariablesAndTime(List<VariableData> variables)
        {
            for(int parameterIndex = 0; parameterIndex < parameters.Length; parameterIndex++)
            {
                var currentParameter = parameters[parameterIndex];
                var correspondingVariable = variables.Find(x => x.name == currentParameter);
                if(correspondingVariable != null)
                {
                    parameters[parameterIndex] = correspondingVariable.value;
                }
            }

            var correspondingTime = variables.Find(x => x.name == time);
            if(correspondingTime != null)
            {
                time = correspondingTime.value;
            }
        }

        /// <summary>
        /// Example: "Heal(hp):2" gives commandName "Heal", parameters ["hp", "2"] and time "2".
        /// "Wait():1" gives parameters ["", "1"], because ')' always adds the current builder text.
        /// Characters between ')' and ':' are ignored. Every non-whitespace character after ':'
        /// belongs to the time. Without ":time", null is appended as the last parameter.
        /// </summary>
        public static Command Parse(string line)
        {
            var parsingStage = ParsingStage.FunctionName;
            var builder = new StringBuilder();
            string commandName = null;
            string timeName = null;
            var parameters = new List<string>();
            for(int charIndex = 0; charIndex < line.Length; charIndex++)
            {
                char letter = line[charIndex];
                bool shouldSkip = charactersToSkip.Contains(letter);
                if(shouldSkip)
                {
                    continue;
                }

                if(parsingStage == ParsingStage.FunctionName)
                {
                    if(letter == '(')
                    {
                        commandName = builder.ToString();
                        builder = new StringBuilder();
                        parsingStage = ParsingStage.Parameters;
                    }
                    else
                    {
                        builder.Append(letter);
                    }
                }
                else if(parsingStage == ParsingStage.Parameters)
                {
                    if(letter == ')' || letter == ',')
                    {
                        parameters.Add(builder.ToString());
                        builder = new StringBuilder();

                        if(letter == ')')
                        {
                            parsingStage = ParsingStage.Colomn;
                        }
                    }
                    else
                    {
                        builder.Append(letter);
                    }
                }
                else if(parsingStage == ParsingStage.Colomn)
                {
                    if(letter == ':')
                    {
                        parsingStage = ParsingStage.Time;
                    }
                }
                else if(parsingStage == ParsingStage.Time)
                {
                    builder.Append(letter);
                    // Without ":time", timeName stays null.
                    timeName = builder.ToString();
                }
            }
            parameters.Add(timeName);

            return new Command
            {
                commandName = commandName, 
                parameters = parameters.ToArray(), 
                time = timeName, 
            };
        }

        /// <summary>
        /// Looks up the ScriptExecutor method through the descriptor on every call and takes the
        /// first method whose name and parameter count both match. The string parameters are passed
        /// straight to Invoke, so target methods must take only strings. After each invocation, one
        /// frame's time is subtracted. Advance does not read the return value.
        /// </summary>
        public bool Execute(ScriptExecutor executor)
        {
            var descriptor = ReflectionUtility.GetDescriptor(executor.GetType());
            MethodDescriptor methodDescriptor = null;
            for(int methodIndex = 0; methodIndex < descriptor.MethodsInfo.MethodsCount; methodIndex++)
            {
                var currentMethod = descriptor.MethodsInfo.GetMethodDescriptor(methodIndex);
                if(currentMethod.Info.Name == commandName && currentMethod.ParametersCount == parameters.Length)
                {
                    methodDescriptor = currentMethod;
                    break;
                }
            }

            if(methodDescriptor == null)
            {
                Debug.LogError($"No method {commandName} found");
                return false;
            }
            methodDescriptor.Info.Invoke(executor, parameters);
            timeToFinish -= Time.deltaTime;
            return timeToFinish > 0f;
        }

        private enum ParsingStage
        {
            FunctionName,
            Parameters,
            Colomn,
            Time
        }
    }
}
