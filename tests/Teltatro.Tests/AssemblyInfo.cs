using Xunit;

// The window tests share one X display, one GL context at a time and Teltatro's static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
