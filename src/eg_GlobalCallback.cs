/// <summary>
/// Void, no arguments.
/// </summary>
public delegate void eg_GlobalCallback();

/// <summary>
/// Return type, no arguments.
/// </summary>
public delegate R eg_GlobalCallbackReturn<R>();

/// <summary>
/// Return type, one arg.
/// </summary>
public delegate R eg_GlobalCallbackReturn<T, R>(T arg1);

/// <summary>
/// Return type, two args.
/// </summary>
public delegate R eg_GlobalCallbackReturn<T, U, R>(T arg1, U arg2);

/// <summary>
/// Return type, three args.
/// </summary>
public delegate R eg_GlobalCallbackReturn<T, U, V, R>(T arg1, U arg2, V arg3);

/// <summary>
/// Void, one arg.
/// </summary>
public delegate void eg_GlobalCallback<T>(T arg1);

/// <summary>
/// Void, two args.
/// </summary>
public delegate void eg_GlobalCallback<T, U>(T arg1, U arg2);

/// <summary>
/// Void, three args.
/// </summary>
public delegate void eg_GlobalCallback<T, U, V>(T arg1, U arg2, V arg3);
