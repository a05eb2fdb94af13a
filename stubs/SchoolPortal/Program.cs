// Builds the portal from the command-line arguments and serves until it is shut down.
Portal.Create(args).Run();
