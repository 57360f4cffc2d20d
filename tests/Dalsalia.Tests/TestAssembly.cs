using Xunit;

// Window tests share Mono's one WinForms driver and 003's model cache is process-wide: run tests one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
