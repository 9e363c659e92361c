# Builds the app, the stand-ins and the tests for net48; runs them under Mono.
XUNIT := $(HOME)/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe
OUT := bin/Debug/net48

build:
	dotnet build tests/Tests.csproj

test: build
	cd tests/$(OUT) && HOME=$$(mktemp -d) mono --debug $(XUNIT) Tests.dll -noshadow

# The service stand-in in the background, the device in the foreground (make run ARGS=--tablet); the
# device keeps its data folder (stored login, nbl.db3) in stubs/Device/bin/Debug/net48/data.
run:
	dotnet build stubs/Device/Device.csproj
	dotnet build stubs/MobilService/MobilService.csproj
	cd stubs/MobilService/$(OUT) && mono MobilService.exe & pid=$$!; \
	sleep 1; cd stubs/Device/$(OUT) && mkdir -p data && HOME=$$PWD/data mono Device.exe $(ARGS); kill $$pid

.PHONY: build test run
